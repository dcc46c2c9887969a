using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
using SIMULTAN.Utils.Files;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace SIMULTAN.Data.Assets
{
    /// <summary>
    /// Manages the resources (files and folders) of a project: the folders and files contained in the working
    /// directory of the project and the files linked from resource directories outside of it.
    /// </summary>
    public class AssetManager : ISimManagedCollection
    {
        #region Properties

        /// <inheritdoc />
        public ProjectData ProjectData { get; }

        /// <summary>
        /// The working directory of the project (the folder the project is unpacked to). Contained resources lie in it
        /// </summary>
        public string WorkingDirectory { get; set; }

        /// <summary>
        /// The top-level resources
        /// </summary>
        public ReadOnlyObservableCollection<ResourceEntry> Resources { get; }
        private ObservableCollection<ResourceEntry> resources = new ObservableCollection<ResourceEntry>();

        /// <summary>
        /// The resource directories: linked files are looked for in them (relative to them). A path is only
        /// added once
        /// </summary>
        public ObservableCollection<string> PathsToResourceFiles { get; } = new ResourceDirectoryCollection();

        /// <summary>
        /// The global id of the project this manager belongs to
        /// </summary>
        public Guid CurrentProjectGuid => ProjectData != null && ProjectData.Owner != null ? ProjectData.Owner.GlobalID : Guid.Empty;

        private Dictionary<int, ResourceEntry> resourcesByKey = new Dictionary<int, ResourceEntry>();
        private int nextKey = 0;

        #endregion

        #region Events

        /// <summary>
        /// Invoked when a property of any resource has changed. The sender is the resource
        /// </summary>
        public event PropertyChangedEventHandler ResourcePropertyChanged;

        /// <summary>
        /// Invoked for each resource removed from the project
        /// </summary>
        public event EventHandler<ResourceEntry> ResourceDeleted;

        #endregion

        /// <summary>
        /// Initializes a new instance of the AssetManager class
        /// </summary>
        /// <param name="owner">The project data this manager belongs to</param>
        public AssetManager(ProjectData owner)
        {
            this.ProjectData = owner;
            this.Resources = new ReadOnlyObservableCollection<ResourceEntry>(resources);
        }

        #region Lookup

        /// <summary>
        /// Returns the resource with the key
        /// </summary>
        /// <param name="key">The key of the resource</param>
        /// <returns>The resource, or null when no resource has this key</returns>
        public ResourceEntry GetResource(int key)
        {
            resourcesByKey.TryGetValue(key, out var resource);
            return resource;
        }

        /// <summary>
        /// Returns the resource of a file
        /// </summary>
        /// <param name="file">The file</param>
        /// <returns>The resource whose current full path is the file, or null</returns>
        public ResourceFileEntry GetResource(FileInfo file)
        {
            if (file == null)
                return null;
            var path = NormalizePath(file.FullName);
            return resourcesByKey.Values.OfType<ResourceFileEntry>()
                .FirstOrDefault(x => x.CurrentFullPath != "?" && string.Equals(NormalizePath(x.CurrentFullPath), path, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns True when a resource of the file exists
        /// </summary>
        /// <param name="file">The file</param>
        /// <returns>True when a resource of the file exists</returns>
        public bool ResourceFileEntryExists(FileInfo file)
        {
            return GetResource(file) != null;
        }

        /// <summary>
        /// Returns the extension of the file of a resource
        /// </summary>
        /// <param name="key">The key of the resource</param>
        /// <param name="includeSeparator">True to return the extension with the leading '.'</param>
        /// <returns>The extension, or an empty string when the resource does not exist or is a folder</returns>
        public string GetFileExtension(int key, bool includeSeparator)
        {
            if (GetResource(key) is ResourceFileEntry file)
            {
                var extension = file.Extension;
                if (!includeSeparator && extension.StartsWith("."))
                    return extension.Substring(1);
                return extension;
            }
            return string.Empty;
        }

        #endregion

        #region Adding

        /// <summary>
        /// Adds a resource for an existing file. A file in the working directory becomes a contained resource in the
        /// folder resource matching its location (missing folder resources are added), any other file becomes a
        /// linked top-level resource
        /// </summary>
        /// <param name="file">The file</param>
        /// <returns>The new resource</returns>
        /// <exception cref="ArgumentException">Thrown when the file can neither be contained nor linked</exception>
        public ResourceFileEntry AddResourceEntry(FileInfo file)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));

            if (IsInWorkingDirectory(file.FullName))
            {
                var relative = GetRelativePath(WorkingDirectory, file.FullName);
                var parts = relative.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

                ResourceDirectoryEntry parent = null;
                for (int i = 0; i < parts.Length - 1; i++)
                {
                    var siblings = parent == null ? (IEnumerable<ResourceEntry>)resources : parent.Children;
                    var directory = siblings.OfType<ResourceDirectoryEntry>().FirstOrDefault(x => string.Equals(x.Name, parts[i], StringComparison.OrdinalIgnoreCase));
                    if (directory == null)
                    {
                        directory = new ResourceDirectoryEntry(NextKey(), parts[i], CurrentRole);
                        AddResource(directory, parent);
                    }
                    parent = directory;
                }

                var contained = new ContainedResourceFileEntry(NextKey(), parts[parts.Length - 1], CurrentRole);
                AddResource(contained, parent);
                return contained;
            }

            var error = CanLinkAsResource(file);
            if (error != ResourceLocationError.None)
                throw new ArgumentException(string.Format("The file cannot be linked ({0})", error), nameof(file));

            var linked = new LinkedResourceFileEntry(NextKey(), GetLinkedRelativePath(file.FullName), CurrentRole);
            AddResource(linked, null);
            return linked;
        }

        /// <summary>
        /// Adds a resource with its key (e.g., while loading a project). The resource (and its children) must not be
        /// part of a manager yet
        /// </summary>
        /// <param name="resource">The resource</param>
        /// <param name="parent">The folder resource which contains it, null for a top-level resource</param>
        /// <exception cref="ArgumentException">Thrown when the key of the resource is already in use</exception>
        public void AddResource(ResourceEntry resource, ResourceDirectoryEntry parent)
        {
            if (resource == null)
                throw new ArgumentNullException(nameof(resource));
            if (resourcesByKey.ContainsKey(resource.Key))
                throw new ArgumentException(string.Format("The key {0} is already in use", resource.Key), nameof(resource));

            Register(resource);
            resource.Parent = parent;
            if (parent == null)
                resources.Add(resource);
            else
                parent.Children.Add(resource);
        }

        /// <summary>
        /// Creates a folder (and its resource) in a folder of the working directory
        /// </summary>
        /// <param name="name">The name of the folder</param>
        /// <param name="target">The folder in which the new folder is created (the working directory or a folder resource)</param>
        /// <param name="nameCollisionFormat">Format for a unique name when the name is in use ({0}: name, {1}: counter)</param>
        /// <returns>The new folder resource</returns>
        public ResourceDirectoryEntry CreateResourceDirIn(string name, DirectoryInfo target, string nameCollisionFormat)
        {
            var parent = GetDirectory(target);
            var uniqueName = GetUniqueName(parent, name, nameCollisionFormat, false);

            Directory.CreateDirectory(Path.Combine(GetContainedPath(parent), uniqueName));

            var directory = new ResourceDirectoryEntry(NextKey(), uniqueName, CurrentRole);
            AddResource(directory, parent);
            return directory;
        }

        /// <summary>
        /// Copies a file into a folder of the working directory and adds it as contained resource
        /// </summary>
        /// <param name="file">The file to copy</param>
        /// <param name="target">The folder (the working directory or a folder resource)</param>
        /// <param name="nameCollisionFormat">Format for a unique name when the name is in use ({0}: name, {1}: counter)</param>
        /// <returns>The new resource</returns>
        public ContainedResourceFileEntry CopyResourceAsContainedFileEntry(FileInfo file, DirectoryInfo target, string nameCollisionFormat)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));

            var parent = GetDirectory(target);
            var uniqueName = GetUniqueName(parent, file.Name, nameCollisionFormat, true);

            File.Copy(file.FullName, Path.Combine(GetContainedPath(parent), uniqueName));

            var resource = new ContainedResourceFileEntry(NextKey(), uniqueName, CurrentRole);
            AddResource(resource, parent);
            return resource;
        }

        /// <summary>
        /// Checks whether a file can be linked
        /// </summary>
        /// <param name="file">The file</param>
        /// <returns>The problems, <see cref="ResourceLocationError.None"/> when the file can be linked</returns>
        public ResourceLocationError CanLinkAsResource(FileInfo file)
        {
            if (file == null)
                return ResourceLocationError.ResourceCannotBeLookedFor;
            if (!file.Exists)
                return ResourceLocationError.ResourceNotFound;
            if (IsInWorkingDirectory(file.FullName))
                return ResourceLocationError.LinkedInWorkingDirectory;
            if (GetResourceDirectory(file.FullName) == null)
                return ResourceLocationError.LinkedNotInFallbacks;
            return ResourceLocationError.None;
        }

        /// <summary>
        /// Links a file which lies in a resource directory
        /// </summary>
        /// <param name="file">The file</param>
        /// <param name="target">The folder (the working directory or a folder resource) the link is shown in</param>
        /// <param name="allowDuplicates">When False, a file which is linked already is not linked again</param>
        /// <returns>The new resource (null when nothing was linked) and True when the file was not linked because it
        /// is linked already</returns>
        /// <exception cref="ArgumentException">Thrown when the file cannot be linked (see <see cref="CanLinkAsResource(FileInfo)"/>)</exception>
        public (LinkedResourceFileEntry resource, bool isDuplicate) LinkResourceFile(FileInfo file, DirectoryInfo target, bool allowDuplicates)
        {
            var error = CanLinkAsResource(file);
            if (error != ResourceLocationError.None)
                throw new ArgumentException(string.Format("The file cannot be linked ({0})", error), nameof(file));

            var parent = GetDirectory(target);
            if (!allowDuplicates && GetResource(file) is LinkedResourceFileEntry)
                return (null, true);

            var linked = new LinkedResourceFileEntry(NextKey(), GetLinkedRelativePath(file.FullName), CurrentRole);
            AddResource(linked, parent);
            return (linked, false);
        }

        /// <summary>
        /// Points a linked resource to another file which lies in a resource directory
        /// </summary>
        /// <param name="resource">The linked resource</param>
        /// <param name="file">The new file</param>
        /// <param name="allowDuplicates">When False, the resource is not changed when another resource links the file already</param>
        /// <returns>True when the resource was not changed because another resource links the file already, otherwise False</returns>
        /// <exception cref="ArgumentException">Thrown when the file cannot be linked (see <see cref="CanLinkAsResource(FileInfo)"/>)</exception>
        public bool ReplaceLinkedResource(LinkedResourceFileEntry resource, FileInfo file, bool allowDuplicates)
        {
            if (resource == null)
                throw new ArgumentNullException(nameof(resource));
            var error = CanLinkAsResource(file);
            if (error != ResourceLocationError.None)
                throw new ArgumentException(string.Format("The file cannot be linked ({0})", error), nameof(file));

            var existing = GetResource(file);
            if (!allowDuplicates && existing is LinkedResourceFileEntry && existing != resource)
                return true;

            resource.SetRelativePath(GetLinkedRelativePath(file.FullName));
            return false;
        }

        /// <summary>
        /// Copies the file of a linked resource into the folder of the resource in the working directory and turns the
        /// resource into a contained resource with the same key
        /// </summary>
        /// <param name="resource">The linked resource</param>
        /// <param name="nameCollisionFormat">Format for a unique name when the name is in use ({0}: name, {1}: counter)</param>
        /// <returns>The contained resource which replaces the linked one</returns>
        /// <exception cref="FileNotFoundException">Thrown when the linked file cannot be found</exception>
        public ContainedResourceFileEntry LinkedToContained(LinkedResourceFileEntry resource, string nameCollisionFormat)
        {
            if (resource == null || !IsRegistered(resource))
                throw new ArgumentException("The resource is not part of the project", nameof(resource));
            if (!resource.Exists)
                throw new FileNotFoundException("The linked file cannot be found", resource.Name);

            var uniqueName = GetUniqueName(resource.Parent, resource.Name, nameCollisionFormat, true, resource);
            File.Copy(resource.CurrentFullPath, Path.Combine(GetContainedPath(resource.Parent), uniqueName));

            var contained = new ContainedResourceFileEntry(resource.Key, uniqueName, resource.UserWithWritingAccess);
            ReplaceResource(resource, contained);
            return contained;
        }

        /// <summary>
        /// Moves the file of a contained resource into a folder outside of the working directory (inside a resource
        /// directory) and turns the resource into a linked resource with the same key
        /// </summary>
        /// <param name="resource">The contained resource</param>
        /// <param name="target">The folder the file is moved to</param>
        /// <param name="nameCollisionFormat">Format for a unique name when the name is in use ({0}: name, {1}: counter)</param>
        /// <returns>The linked resource which replaces the contained one</returns>
        /// <exception cref="ArgumentException">Thrown when the folder is no folder a linked file may lie in</exception>
        public LinkedResourceFileEntry ContainedToLinked(ContainedResourceFileEntry resource, DirectoryInfo target, string nameCollisionFormat)
        {
            if (resource == null || !IsRegistered(resource))
                throw new ArgumentException("The resource is not part of the project", nameof(resource));
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            if (IsInWorkingDirectory(target.FullName) || string.Equals(NormalizePath(target.FullName), NormalizePath(WorkingDirectory), StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("A linked file must not lie in the working directory", nameof(target));
            if (!PathsToResourceFiles.Any(x => string.Equals(NormalizePath(x), NormalizePath(target.FullName), StringComparison.OrdinalIgnoreCase) ||
                FileSystemNavigation.IsSubdirectoryOf(x, target.FullName, true)))
                throw new ArgumentException("The folder lies in no resource directory", nameof(target));

            var format = string.IsNullOrEmpty(nameCollisionFormat) ? "{0} ({1})" : nameCollisionFormat;
            var fileName = resource.Name;
            for (int counter = 1; File.Exists(Path.Combine(target.FullName, fileName)); counter++)
                fileName = string.Format(format, Path.GetFileNameWithoutExtension(resource.Name), counter) + Path.GetExtension(resource.Name);

            var newPath = Path.Combine(target.FullName, fileName);
            File.Move(resource.CurrentFullPath, newPath);

            var linked = new LinkedResourceFileEntry(resource.Key, GetLinkedRelativePath(newPath), resource.UserWithWritingAccess);
            ReplaceResource(resource, linked);
            return linked;
        }

        #endregion

        #region Renaming, moving, deleting

        /// <summary>
        /// Checks whether a resource can get a new name
        /// </summary>
        /// <param name="resource">The resource</param>
        /// <param name="newName">The new name (with extension for files)</param>
        /// <param name="nameCollisionFormat">Format for a unique name when the name is in use ({0}: name, {1}: counter)</param>
        /// <param name="checkExtension">When True, a file must keep its extension</param>
        /// <returns>Success: True when the resource can be renamed; NewName: the name to use (made unique)</returns>
        public (bool Success, string NewName) CanRenameResourceEntry(ResourceEntry resource, string newName, string nameCollisionFormat,
            bool checkExtension = true)
        {
            if (resource == null || !IsRegistered(resource) || string.IsNullOrWhiteSpace(newName) ||
                newName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return (false, newName);

            if (checkExtension && resource is ResourceFileEntry &&
                !string.Equals(Path.GetExtension(newName), Path.GetExtension(resource.Name), StringComparison.OrdinalIgnoreCase))
                return (false, newName);

            if (newName == resource.Name)
                return (true, newName);

            return (true, GetUniqueName(resource.Parent, newName, nameCollisionFormat, resource is ResourceFileEntry, resource));
        }

        /// <summary>
        /// Renames a resource and its file or folder
        /// </summary>
        /// <param name="resource">The resource</param>
        /// <param name="newName">The new name (made unique when it is in use)</param>
        /// <param name="nameCollisionFormat">Format for a unique name when the name is in use ({0}: name, {1}: counter)</param>
        /// <exception cref="ArgumentException">Thrown when the name is not valid (see <see cref="CanRenameResourceEntry"/>)</exception>
        public void RenameResourceEntry(ResourceEntry resource, string newName, string nameCollisionFormat)
        {
            var check = CanRenameResourceEntry(resource, newName, nameCollisionFormat, false);
            if (!check.Success)
                throw new ArgumentException("The name is not valid", nameof(newName));
            if (check.NewName == resource.Name)
                return;

            if (resource is LinkedResourceFileEntry linked)
            {
                var oldPath = linked.CurrentFullPath;
                if (oldPath != "?")
                    File.Move(oldPath, Path.Combine(Path.GetDirectoryName(oldPath), check.NewName));
                var oldRelative = linked.CurrentRelativePath;
                linked.SetRelativePath(Path.Combine(Path.GetDirectoryName(oldRelative), check.NewName));
            }
            else
            {
                var oldPath = resource.CurrentFullPath;
                var newPath = Path.Combine(Path.GetDirectoryName(oldPath), check.NewName);
                if (resource is ResourceDirectoryEntry)
                {
                    if (Directory.Exists(oldPath))
                        Directory.Move(oldPath, newPath);
                }
                else if (File.Exists(oldPath))
                    File.Move(oldPath, newPath);

                resource.Name = check.NewName;
            }
        }

        /// <summary>
        /// Moves a resource into another folder. Contained files and folders are moved on disk, linked files only
        /// change the folder they are shown in
        /// </summary>
        /// <param name="resource">The resource</param>
        /// <param name="target">The target folder, null for the top level</param>
        /// <param name="nameCollisionFormat">Format for a unique name when the name is in use ({0}: name, {1}: counter)</param>
        /// <param name="doFileOperation">When False, only the resource tree changes (the file or folder has been moved
        /// on disk already)</param>
        /// <returns>True when the resource was moved, False when it cannot be moved there (e.g., into itself)</returns>
        public bool MoveResourceEntry(ResourceEntry resource, ResourceDirectoryEntry target, string nameCollisionFormat,
            bool doFileOperation = true)
        {
            if (resource == null || !IsRegistered(resource) || (target != null && !IsRegistered(target)))
                return false;
            if (resource.Parent == target)
                return true;
            for (var current = target; current != null; current = current.Parent)
            {
                if (current == resource)
                    return false;
            }

            var newName = resource.Name;
            if (doFileOperation && !(resource is LinkedResourceFileEntry))
            {
                newName = GetUniqueName(target, resource.Name, nameCollisionFormat, resource is ResourceFileEntry);
                var oldPath = resource.CurrentFullPath;
                var newPath = Path.Combine(GetContainedPath(target), newName);
                if (resource is ResourceDirectoryEntry)
                {
                    if (Directory.Exists(oldPath))
                        Directory.Move(oldPath, newPath);
                }
                else if (File.Exists(oldPath))
                    File.Move(oldPath, newPath);
            }

            if (resource.Parent == null)
                resources.Remove(resource);
            else
                resource.Parent.Children.Remove(resource);

            resource.Name = newName;
            resource.Parent = target;
            if (target == null)
                resources.Add(resource);
            else
                target.Children.Add(resource);
            return true;
        }

        /// <summary>
        /// Removes a resource (and the resources in it) from the project. Contained files and folders are deleted
        /// from disk, linked files stay where they are
        /// </summary>
        /// <param name="resource">The resource</param>
        /// <returns>found: False when the resource is not part of this manager; deleted: True when it was removed</returns>
        public (bool found, bool deleted) DeleteResource(ResourceEntry resource)
        {
            if (resource == null || !IsRegistered(resource))
                return (false, false);

            try
            {
                if (resource is ResourceDirectoryEntry)
                {
                    if (Directory.Exists(resource.CurrentFullPath))
                        Directory.Delete(resource.CurrentFullPath, true);
                }
                else if (resource is ContainedResourceFileEntry && File.Exists(resource.CurrentFullPath))
                    File.Delete(resource.CurrentFullPath);
            }
            catch (IOException)
            {
                return (true, false);
            }
            catch (UnauthorizedAccessException)
            {
                return (true, false);
            }

            if (resource.Parent == null)
                resources.Remove(resource);
            else
                resource.Parent.Children.Remove(resource);

            foreach (var removed in Flatten(resource).ToList())
            {
                resourcesByKey.Remove(removed.Key);
                if (removed is ResourceFileEntry file)
                    file.OnDeleted();
                ResourceDeleted?.Invoke(this, removed);
                removed.Manager = null;
            }
            resource.Parent = null;

            return (true, true);
        }

        /// <summary>
        /// Removes all resources and resource directories (without touching the disk). Called when a project is closed
        /// </summary>
        public void Reset()
        {
            foreach (var resource in resourcesByKey.Values)
            {
                resource.Manager = null;
                resource.Parent = null;
            }
            resourcesByKey.Clear();
            resources.Clear();
            PathsToResourceFiles.Clear();
            WorkingDirectory = null;
            nextKey = 0;
        }

        #endregion

        #region Utils

        /// <summary>
        /// Invokes the <see cref="ResourcePropertyChanged"/> event
        /// </summary>
        /// <param name="resource">The resource</param>
        /// <param name="args">The event arguments</param>
        internal void OnResourcePropertyChanged(ResourceEntry resource, PropertyChangedEventArgs args)
        {
            ResourcePropertyChanged?.Invoke(resource, args);
        }

        private SimUserRole CurrentRole
        {
            get
            {
                var user = ProjectData?.UsersManager?.CurrentUser;
                return user != null ? user.Role : SimUserRole.Administrator;
            }
        }

        /// <summary>
        /// Puts a resource in the place of another one with the same key (same folder, owner, visibility and tags)
        /// </summary>
        private void ReplaceResource(ResourceEntry oldResource, ResourceEntry newResource)
        {
            newResource.Visibility = oldResource.Visibility;
            foreach (var tag in oldResource.Tags)
                newResource.Tags.Add(tag);

            var parent = oldResource.Parent;
            var siblings = parent == null ? resources : parent.Children;
            var index = siblings.IndexOf(oldResource);

            resourcesByKey[newResource.Key] = newResource;
            newResource.Manager = this;
            newResource.Parent = parent;
            siblings[index] = newResource;

            oldResource.Manager = null;
            oldResource.Parent = null;
        }

        private int NextKey()
        {
            while (resourcesByKey.ContainsKey(nextKey))
                nextKey++;
            return nextKey;
        }

        private void Register(ResourceEntry resource)
        {
            foreach (var entry in Flatten(resource))
            {
                if (resourcesByKey.ContainsKey(entry.Key))
                    throw new ArgumentException(string.Format("The key {0} is already in use", entry.Key), nameof(resource));
                resourcesByKey.Add(entry.Key, entry);
                entry.Manager = this;
            }
        }

        private bool IsRegistered(ResourceEntry resource)
        {
            return resourcesByKey.TryGetValue(resource.Key, out var registered) && registered == resource;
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

        /// <summary>
        /// Returns the folder resource of a folder, null for the working directory
        /// </summary>
        private ResourceDirectoryEntry GetDirectory(DirectoryInfo directory)
        {
            if (directory == null || WorkingDirectory == null ||
                string.Equals(NormalizePath(directory.FullName), NormalizePath(WorkingDirectory), StringComparison.OrdinalIgnoreCase))
                return null;

            var path = NormalizePath(directory.FullName);
            var entry = resourcesByKey.Values.OfType<ResourceDirectoryEntry>()
                .FirstOrDefault(x => string.Equals(NormalizePath(x.CurrentFullPath), path, StringComparison.OrdinalIgnoreCase));
            if (entry == null)
                throw new ArgumentException("The folder is not a resource folder of the project", nameof(directory));
            return entry;
        }

        /// <summary>
        /// Returns the full path of a folder resource, the working directory for null
        /// </summary>
        private string GetContainedPath(ResourceDirectoryEntry directory)
        {
            if (WorkingDirectory == null)
                throw new InvalidOperationException("The asset manager has no working directory");
            return directory == null ? WorkingDirectory : directory.CurrentFullPath;
        }

        /// <summary>
        /// Returns a name which neither a sibling resource nor a file or folder in the folder uses
        /// </summary>
        private string GetUniqueName(ResourceDirectoryEntry parent, string name, string nameCollisionFormat, bool isFile,
            ResourceEntry ignore = null)
        {
            var siblings = parent == null ? (IEnumerable<ResourceEntry>)resources : parent.Children;
            string folder = WorkingDirectory == null ? null : GetContainedPath(parent);

            bool InUse(string candidate)
            {
                return siblings.Any(x => x != ignore && string.Equals(x.Name, candidate, StringComparison.OrdinalIgnoreCase)) ||
                    (folder != null && (File.Exists(Path.Combine(folder, candidate)) || Directory.Exists(Path.Combine(folder, candidate))));
            }

            if (!InUse(name))
                return name;

            var format = string.IsNullOrEmpty(nameCollisionFormat) ? "{0} ({1})" : nameCollisionFormat;
            var baseName = isFile ? Path.GetFileNameWithoutExtension(name) : name;
            var extension = isFile ? Path.GetExtension(name) : string.Empty;
            for (int counter = 1; ; counter++)
            {
                var candidate = string.Format(format, baseName, counter) + extension;
                if (!InUse(candidate))
                    return candidate;
            }
        }

        private bool IsInWorkingDirectory(string path)
        {
            return WorkingDirectory != null && FileSystemNavigation.IsSubdirectoryOf(WorkingDirectory, path, true);
        }

        /// <summary>
        /// Returns the resource directory which contains the path, null when none does
        /// </summary>
        private string GetResourceDirectory(string path)
        {
            return PathsToResourceFiles.FirstOrDefault(x => FileSystemNavigation.IsSubdirectoryOf(x, path, true));
        }

        private string GetLinkedRelativePath(string path)
        {
            return GetRelativePath(GetResourceDirectory(path), path);
        }

        private static string GetRelativePath(string folder, string path)
        {
            var normalizedFolder = NormalizePath(folder);
            return NormalizePath(path).Substring(normalizedFolder.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }

        private static string NormalizePath(string path)
        {
            return Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }

        #endregion

        /// <summary>
        /// A list of folder paths in which each path appears only once
        /// </summary>
        private class ResourceDirectoryCollection : ObservableCollection<string>
        {
            /// <inheritdoc />
            /// <exception cref="InvalidPathException">Thrown when the path is empty, contains invalid characters or is not absolute</exception>
            protected override void InsertItem(int index, string item)
            {
                if (string.IsNullOrWhiteSpace(item) || item.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || !Path.IsPathRooted(item))
                    throw new InvalidPathException(item);
                if (this.Any(x => string.Equals(NormalizePath(x), NormalizePath(item), StringComparison.OrdinalIgnoreCase)))
                    return;
                base.InsertItem(index, item);
            }
        }
    }
}
