using SIMULTAN.Data;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Projects.ManagedFiles;
using SIMULTAN.Serializer.SimGeo;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;

namespace SIMULTAN.Projects
{
    /// <summary>
    /// A project: the place its data belongs to (identified by a global id), with its data managers, the folder its
    /// files are unpacked to while it is loaded and the projects it contains or is contained in
    /// </summary>
    public abstract class HierarchicalProject : IReferenceLocation
    {
        #region Properties

        /// <inheritdoc />
        public Guid GlobalID { get; internal set; }

        /// <summary>
        /// The name of the project
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// The data managers holding the data of this project
        /// </summary>
        public ExtendedProjectData AllProjectDataManagers { get; }

        /// <summary>
        /// The folder the project's files are unpacked to while the project is loaded. Contained resources lie in it
        /// </summary>
        public DirectoryInfo ProjectUnpackFolder { get; }

        /// <summary>
        /// The data files of the project in the unpack folder
        /// </summary>
        public ManagedFileCollection ManagedFiles { get; }

        /// <summary>
        /// True while the project's files are unpacked (between load and unload)
        /// </summary>
        public bool IsLoaded { get; internal set; }

        /// <summary>
        /// True while the project's data is read into the managers (between open and close)
        /// </summary>
        public bool IsOpened { get; internal set; }

        /// <summary>
        /// True when the data of the project has changed since it was opened or saved last
        /// </summary>
        public bool ContainsUnsavedChanges { get; internal set; }

        /// <summary>
        /// The projects contained in this project
        /// </summary>
        public ObservableCollection<HierarchicalProject> Children { get; } = new ObservableCollection<HierarchicalProject>();

        /// <summary>
        /// The projects this project is contained in. Kept up to date when the project is added to or removed from the
        /// <see cref="Children"/> of another project
        /// </summary>
        public ReadOnlyObservableCollection<HierarchicalProject> ParentProjects { get; }
        private ObservableCollection<HierarchicalProject> parentProjects = new ObservableCollection<HierarchicalProject>();

        private FileSystemWatcher unpackFolderWatcher;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the HierarchicalProject class. The data managers are assigned to the project
        /// </summary>
        /// <param name="globalId">The global id of the project</param>
        /// <param name="projectUnpackFolder">The folder the project's files are unpacked to</param>
        /// <param name="allProjectDataManagers">The data managers of the project</param>
        protected HierarchicalProject(Guid globalId, DirectoryInfo projectUnpackFolder, ExtendedProjectData allProjectDataManagers)
        {
            if (projectUnpackFolder == null)
                throw new ArgumentNullException(nameof(projectUnpackFolder));
            if (allProjectDataManagers == null)
                throw new ArgumentNullException(nameof(allProjectDataManagers));

            this.GlobalID = globalId;
            this.ProjectUnpackFolder = projectUnpackFolder;
            this.AllProjectDataManagers = allProjectDataManagers;
            this.AllProjectDataManagers.Owner = this;
            this.AllProjectDataManagers.AssetManager.WorkingDirectory = projectUnpackFolder.FullName;
            this.ManagedFiles = new ManagedFileCollection(this);

            this.ParentProjects = new ReadOnlyObservableCollection<HierarchicalProject>(this.parentProjects);
            this.Children.CollectionChanged += this.Children_CollectionChanged;
        }

        #endregion

        #region Changes

        private void Children_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Compared with the children known before, since Clear does not report the removed projects
            foreach (var removed in this.knownChildren.Except(this.Children).ToList())
                removed.parentProjects.Remove(this);
            foreach (var added in this.Children.Except(this.knownChildren).ToList())
                added.parentProjects.Add(this);

            this.knownChildren = this.Children.ToList();
            this.ContainsUnsavedChanges = true;
        }
        private List<HierarchicalProject> knownChildren = new List<HierarchicalProject>();

        /// <summary>
        /// Starts tracking changes of the data managers (after the data has been read)
        /// </summary>
        internal void AttachChangeTracking()
        {
            this.AllProjectDataManagers.Components.CollectionChanged += this.Data_CollectionChanged;
            this.AllProjectDataManagers.Components.ParameterPropertyChanged += this.Data_PropertyChanged;
            this.AllProjectDataManagers.ValueManager.CollectionChanged += this.Data_CollectionChanged;
            this.AllProjectDataManagers.Taxonomies.CollectionChanged += this.Data_CollectionChanged;
            this.AllProjectDataManagers.UsersManager.Users.CollectionChanged += this.Data_CollectionChanged;
            this.AllProjectDataManagers.AssetManager.ResourcePropertyChanged += this.Data_PropertyChanged;
        }

        /// <summary>
        /// Stops tracking changes of the data managers
        /// </summary>
        internal void DetachChangeTracking()
        {
            this.AllProjectDataManagers.Components.CollectionChanged -= this.Data_CollectionChanged;
            this.AllProjectDataManagers.Components.ParameterPropertyChanged -= this.Data_PropertyChanged;
            this.AllProjectDataManagers.ValueManager.CollectionChanged -= this.Data_CollectionChanged;
            this.AllProjectDataManagers.Taxonomies.CollectionChanged -= this.Data_CollectionChanged;
            this.AllProjectDataManagers.UsersManager.Users.CollectionChanged -= this.Data_CollectionChanged;
            this.AllProjectDataManagers.AssetManager.ResourcePropertyChanged -= this.Data_PropertyChanged;
        }

        private void Data_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.ContainsUnsavedChanges = true;
        }

        private void Data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.ContainsUnsavedChanges = true;
        }

        #endregion

        #region Unpack folder watcher

        /// <summary>
        /// Starts watching the unpack folder: when files or folders of resources are created, deleted or renamed from
        /// outside, the resources report the change (e.g., of <see cref="ResourceEntry.Exists"/>)
        /// </summary>
        internal void EnableProjectUnpackFolderWatcher()
        {
            if (this.unpackFolderWatcher == null)
            {
                this.unpackFolderWatcher = new FileSystemWatcher(this.ProjectUnpackFolder.FullName)
                {
                    IncludeSubdirectories = true,
                    NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName,
                };
                this.unpackFolderWatcher.Created += this.UnpackFolderWatcher_Changed;
                this.unpackFolderWatcher.Deleted += this.UnpackFolderWatcher_Changed;
                this.unpackFolderWatcher.Renamed += this.UnpackFolderWatcher_Changed;
            }
            this.unpackFolderWatcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Stops watching the unpack folder
        /// </summary>
        public void DisableProjectUnpackFolderWatcher()
        {
            if (this.unpackFolderWatcher != null)
            {
                this.unpackFolderWatcher.EnableRaisingEvents = false;
                this.unpackFolderWatcher.Created -= this.UnpackFolderWatcher_Changed;
                this.unpackFolderWatcher.Deleted -= this.UnpackFolderWatcher_Changed;
                this.unpackFolderWatcher.Renamed -= this.UnpackFolderWatcher_Changed;
                this.unpackFolderWatcher.Dispose();
                this.unpackFolderWatcher = null;
            }
        }

        private void UnpackFolderWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            var paths = e is RenamedEventArgs renamed ? new[] { e.FullPath, renamed.OldFullPath } : new[] { e.FullPath };

            Action notify = () =>
            {
                if (!this.IsOpened)
                    return;
                foreach (var resource in this.AllProjectDataManagers.AssetManager.Resources.SelectMany(x => Flatten(x)).ToList())
                {
                    if (paths.Any(x => string.Equals(x, resource.CurrentFullPath, StringComparison.OrdinalIgnoreCase)))
                        resource.NotifyPathChanged();
                }
            };

            // The watcher reports on its own thread; resources are changed on the thread the data belongs to
            var synchronizationContext = this.AllProjectDataManagers.SynchronizationContext;
            if (synchronizationContext != null && synchronizationContext.InvokeRequired)
                synchronizationContext.BeginInvoke(notify, null);
            else
                notify();
        }

        private static IEnumerable<ResourceEntry> Flatten(ResourceEntry resource)
        {
            yield return resource;
            if (resource is ResourceDirectoryEntry directory)
            {
                foreach (var child in directory.Children.SelectMany(x => Flatten(x)))
                    yield return child;
            }
        }

        #endregion

        /// <summary>
        /// Returns whether an object belongs to the data of this project
        /// </summary>
        /// <param name="data">The object (component, parameter, value field, taxonomy entry, resource, ...)</param>
        /// <returns>True when the object is managed by the data managers of this project</returns>
        public bool IsInProject(object data)
        {
            var projectData = this.AllProjectDataManagers;
            switch (data)
            {
                case SimComponent component:
                    return component.Factory != null && component.Factory.ProjectData == projectData;
                case SimBaseParameter parameter:
                    return parameter.Component != null && IsInProject(parameter.Component);
                case SimMultiValue valueField:
                    return valueField.Factory != null && valueField.Factory.ProjectData == projectData;
                case SimTaxonomyEntry entry:
                    return entry.Factory != null && entry.Factory.ProjectData == projectData;
                case SimTaxonomy taxonomy:
                    return taxonomy.Factory != null && taxonomy.Factory.ProjectData == projectData;
                case ResourceEntry resource:
                    return resource.Manager == projectData.AssetManager;
                default:
                    return false;
            }
        }

        #region Resources

        /// <summary>
        /// Checks whether a resource can be renamed, see <see cref="AssetManager.CanRenameResourceEntry"/>
        /// </summary>
        public (bool Success, string NewName) CanRenameResourceEntry(ResourceEntry resource, string newName, string nameCollisionFormat,
            bool checkExtension = true)
        {
            return this.AllProjectDataManagers.AssetManager.CanRenameResourceEntry(resource, newName, nameCollisionFormat, checkExtension);
        }

        /// <summary>
        /// Renames a resource (and its file or folder), see <see cref="AssetManager.RenameResourceEntry"/>
        /// </summary>
        public void RenameResourceEntry(ResourceEntry resource, string newName, string nameCollisionFormat)
        {
            this.AllProjectDataManagers.AssetManager.RenameResourceEntry(resource, newName, nameCollisionFormat);
        }

        /// <summary>
        /// Moves a resource into another folder resource
        /// </summary>
        /// <param name="resource">The resource</param>
        /// <param name="target">The target folder, null for the top level</param>
        /// <param name="nameCollisionFormat">Format for a unique name when the name is in use ({0}: name, {1}: counter)</param>
        /// <param name="doFileOperation">When True, the file or folder is moved on disk too. When False, only the
        /// resource is moved (the file has been moved already)</param>
        /// <returns>True when the resource was moved</returns>
        public bool MoveResourceEntry(ResourceEntry resource, ResourceDirectoryEntry target, string nameCollisionFormat,
            bool doFileOperation = true)
        {
            return this.AllProjectDataManagers.AssetManager.MoveResourceEntry(resource, target, nameCollisionFormat, doFileOperation);
        }

        /// <summary>
        /// Copies a resource (a file, or a folder with its content) into a folder resource of this project as
        /// contained resources
        /// </summary>
        /// <param name="resource">The resource to copy</param>
        /// <param name="target">The target folder, null for the top level</param>
        /// <param name="nameCollisionFormat">Format for a unique name when the name is in use ({0}: name, {1}: counter)</param>
        /// <param name="user">The user who copies; the copies can be written by the user's role</param>
        /// <returns>The copy</returns>
        public ResourceEntry CopyResource(ResourceEntry resource, ResourceDirectoryEntry target, string nameCollisionFormat,
            Data.Users.SimUser user)
        {
            if (resource == null)
                throw new ArgumentNullException(nameof(resource));

            var assets = this.AllProjectDataManagers.AssetManager;
            var targetDirectory = new DirectoryInfo(target == null ? this.ProjectUnpackFolder.FullName : target.CurrentFullPath);

            if (resource is ResourceDirectoryEntry directory)
            {
                var copy = assets.CreateResourceDirIn(directory.Name, targetDirectory, nameCollisionFormat);
                foreach (var child in directory.Children.ToArray())
                    CopyResource(child, copy, nameCollisionFormat, user);
                return copy;
            }

            if (!File.Exists(resource.CurrentFullPath))
                throw new FileNotFoundException("The file of the resource does not exist", resource.CurrentFullPath);

            var fileCopy = assets.CopyResourceAsContainedFileEntry(new FileInfo(resource.CurrentFullPath), targetDirectory, nameCollisionFormat);
            if (user != null)
                fileCopy.UserWithWritingAccess = user.Role;
            return fileCopy;
        }

        /// <summary>
        /// Deletes a resource, see <see cref="AssetManager.DeleteResource"/>
        /// </summary>
        public (bool found, bool deleted) DeleteResource(ResourceEntry resource)
        {
            return this.AllProjectDataManagers.AssetManager.DeleteResource(resource);
        }

        /// <summary>
        /// Creates a folder resource, see <see cref="AssetManager.CreateResourceDirIn"/>
        /// </summary>
        public ResourceDirectoryEntry CreateResourceDirIn(string name, DirectoryInfo target, string nameCollisionFormat)
        {
            return this.AllProjectDataManagers.AssetManager.CreateResourceDirIn(name, target, nameCollisionFormat);
        }

        /// <summary>
        /// Copies a file into the project, see <see cref="AssetManager.CopyResourceAsContainedFileEntry"/>
        /// </summary>
        public ContainedResourceFileEntry CopyResourceAsContainedFileEntry(FileInfo file, DirectoryInfo target, string nameCollisionFormat)
        {
            return this.AllProjectDataManagers.AssetManager.CopyResourceAsContainedFileEntry(file, target, nameCollisionFormat);
        }

        /// <summary>
        /// Checks whether a file can be linked, see <see cref="AssetManager.CanLinkAsResource"/>
        /// </summary>
        public ResourceLocationError CanLinkAsResource(FileInfo file)
        {
            return this.AllProjectDataManagers.AssetManager.CanLinkAsResource(file);
        }

        /// <summary>
        /// Links a file as resource, see <see cref="AssetManager.LinkResourceFile"/>
        /// </summary>
        public (LinkedResourceFileEntry resource, bool isDuplicate) LinkResourceFile(FileInfo file, DirectoryInfo target, bool allowDuplicates)
        {
            return this.AllProjectDataManagers.AssetManager.LinkResourceFile(file, target, allowDuplicates);
        }

        /// <summary>
        /// Points a linked resource to another file, see <see cref="AssetManager.ReplaceLinkedResource"/>
        /// </summary>
        public bool ReplaceLinkedResource(LinkedResourceFileEntry resource, FileInfo file, bool allowDuplicates)
        {
            return this.AllProjectDataManagers.AssetManager.ReplaceLinkedResource(resource, file, allowDuplicates);
        }

        /// <summary>
        /// Copies the file of a linked resource into the project, see <see cref="AssetManager.LinkedToContained"/>
        /// </summary>
        public ContainedResourceFileEntry LinkedToContained(LinkedResourceFileEntry resource, string nameCollisionFormat)
        {
            return this.AllProjectDataManagers.AssetManager.LinkedToContained(resource, nameCollisionFormat);
        }

        /// <summary>
        /// Moves the file of a contained resource out of the project and links it, see <see cref="AssetManager.ContainedToLinked"/>
        /// </summary>
        public LinkedResourceFileEntry ContainedToLinked(ContainedResourceFileEntry resource, DirectoryInfo target, string nameCollisionFormat)
        {
            return this.AllProjectDataManagers.AssetManager.ContainedToLinked(resource, target, nameCollisionFormat);
        }

        /// <summary>
        /// Creates a geometry file (.simgeo) holding an empty geometry model with a single layer "0" in a folder of the project, and its resource
        /// </summary>
        /// <param name="target">The folder (the unpack folder or the folder of a folder resource)</param>
        /// <param name="name">The name of the file without extension</param>
        /// <param name="nameCollisionFormat">Format for a unique name when the name is in use ({0}: name, {1}: counter)</param>
        /// <param name="dispatcherTimerFactory">Creates the timers of the geometry model</param>
        /// <returns>The resource of the new file</returns>
        public ResourceFileEntry AddEmptyGeometryResource(DirectoryInfo target, string name, string nameCollisionFormat,
            IDispatcherTimerFactory dispatcherTimerFactory)
        {
            var resource = AddEmptyResource(target, name + ".simgeo", nameCollisionFormat);
            var model = new GeometryModel(name, resource, OperationPermission.None, new GeometryModelData(dispatcherTimerFactory));
            model.Geometry.Layers.Add(new Layer(model.Geometry, "0") { Color = new DerivedColor(SimColors.White, false) });
            if (!SimGeoIO.Save(model, resource, SimGeoIO.WriteMode.Plaintext))
                throw new IOException("The geometry file could not be written");
            return resource;
        }

        /// <summary>
        /// Creates an empty site plan file (.spdxf) in a folder of the project, and its resource
        /// </summary>
        /// <param name="target">The folder (the unpack folder or the folder of a folder resource)</param>
        /// <param name="name">The name of the file without extension</param>
        /// <param name="nameCollisionFormat">Format for a unique name when the name is in use ({0}: name, {1}: counter)</param>
        /// <returns>The resource of the new file</returns>
        public ResourceFileEntry AddEmptySitePlannerResource(DirectoryInfo target, string name, string nameCollisionFormat)
        {
            // An empty file reads as an empty site plan
            return AddEmptyResource(target, name + ".spdxf", nameCollisionFormat);
        }

        /// <summary>
        /// Creates an empty map file (.gmdxf) in a folder of the project, and its resource
        /// </summary>
        /// <param name="target">The folder (the unpack folder or the folder of a folder resource)</param>
        /// <param name="name">The name of the file without extension</param>
        /// <param name="nameCollisionFormat">Format for a unique name when the name is in use ({0}: name, {1}: counter)</param>
        /// <returns>The resource of the new file</returns>
        public ResourceFileEntry AddEmptyGeoMapResource(DirectoryInfo target, string name, string nameCollisionFormat)
        {
            // An empty file reads as an empty map
            return AddEmptyResource(target, name + ".gmdxf", nameCollisionFormat);
        }

        private ResourceFileEntry AddEmptyResource(DirectoryInfo target, string fileName, string nameCollisionFormat)
        {
            // The empty file is put together outside the project, then copied in under a unique name
            var tempFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            try
            {
                var emptyFile = new FileInfo(Path.Combine(tempFolder.FullName, fileName));
                File.WriteAllBytes(emptyFile.FullName, new byte[0]);
                return this.AllProjectDataManagers.AssetManager.CopyResourceAsContainedFileEntry(emptyFile, target, nameCollisionFormat);
            }
            finally
            {
                tempFolder.Delete(true);
            }
        }

        #endregion
    }
}
