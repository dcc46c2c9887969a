using SIMULTAN.Data.Users;
using SIMULTAN.Exceptions;
using SIMULTAN.Projects;
using SIMULTAN.Projects.ManagedFiles;
using SIMULTAN.Serializer.SimGeo;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace SIMULTAN.Serializer.Projects
{
    /// <summary>
    /// Creates, loads, opens, saves, closes and unloads projects stored in one file. The project file is a zip archive
    /// holding the data files of the project (see <see cref="ManagedFileCollection"/>) and its contained resources.
    /// While a project is loaded, the archive is unpacked into the project's unpack folder.
    /// The steps to open a project are <see cref="Load"/>, then <see cref="AuthenticateUserAfterLoading(HierarchicalProject, ExtendedProjectData, SimUser)"/>
    /// and <see cref="OpenAfterAuthentication"/>; to leave it, <see cref="Close"/> and <see cref="Unload"/>.
    /// </summary>
    public static class ZipProjectIO
    {
        #region Names

        private const string MetaDataElement = "ProjectMetaData";
        private const string VersionAttribute = "Version";
        private const string GlobalIdAttribute = "GlobalId";
        private const string ChildProjectElement = "ChildProject";
        private const string PathAttribute = "Path";
        private const int Version = 1;

        private const string UnpackFolderName = "SIMULTAN";

        #endregion

        #region New

        /// <summary>
        /// Creates a new project file with one user (usually an administrator) and the default taxonomies.
        /// The project is not loaded afterwards; the project data is empty again
        /// </summary>
        /// <param name="projectFile">The project file to create (an existing file is replaced)</param>
        /// <param name="tempFolder">The folder in which the project is put together</param>
        /// <param name="projectData">Empty project data used to write the project. Its users manager must hold the
        /// encryption key of the new project</param>
        /// <param name="initialUser">The first user of the project</param>
        public static void NewProject(FileInfo projectFile, string tempFolder, ExtendedProjectData projectData, SimUser initialUser)
        {
            if (projectFile == null)
                throw new ArgumentNullException(nameof(projectFile));
            if (tempFolder == null)
                throw new ArgumentNullException(nameof(tempFolder));
            if (projectData == null)
                throw new ArgumentNullException(nameof(projectData));
            if (initialUser == null)
                throw new ArgumentNullException(nameof(initialUser));

            var unpackFolder = new DirectoryInfo(Path.Combine(tempFolder, UnpackFolderName, Guid.NewGuid().ToString()));
            unpackFolder.Create();

            try
            {
                var project = new CompactProject(Guid.NewGuid(), projectFile, unpackFolder, projectData);
                projectData.UsersManager.Users.Add(initialUser);
                projectData.Taxonomies.RestoreDefaultTaxonomies();

                WriteProjectFiles(project);
                Pack(unpackFolder, projectFile);
            }
            finally
            {
                projectData.Reset();
                unpackFolder.Delete(true);
            }
        }

        #endregion

        #region Load, Authenticate, Open

        /// <summary>
        /// Loads a project file: unpacks it and reads its users. The data is read after a user has been authenticated
        /// (<see cref="AuthenticateUserAfterLoading(HierarchicalProject, ExtendedProjectData, SimUser)"/>, <see cref="OpenAfterAuthentication"/>)
        /// </summary>
        /// <param name="projectFile">The project file</param>
        /// <param name="projectData">The project data receiving the project's data. No other project may be loaded in it</param>
        /// <returns>The loaded project</returns>
        /// <exception cref="FileNotFoundException">Thrown when the project file does not exist</exception>
        /// <exception cref="InvalidDataException">Thrown when the file is no project file or is damaged</exception>
        public static HierarchicalProject Load(FileInfo projectFile, ExtendedProjectData projectData)
        {
            if (projectFile == null)
                throw new ArgumentNullException(nameof(projectFile));
            if (projectData == null)
                throw new ArgumentNullException(nameof(projectData));

            projectFile.Refresh();
            if (!projectFile.Exists)
                throw new FileNotFoundException("The project file does not exist", projectFile.FullName);
            if (projectData.Owner != null && projectData.Owner.IsLoaded)
                throw new InvalidOperationException("Another project is loaded in the project data");

            var unpackFolder = new DirectoryInfo(Path.Combine(Path.GetTempPath(), UnpackFolderName, Guid.NewGuid().ToString()));

            try
            {
                ZipFile.ExtractToDirectory(projectFile.FullName, unpackFolder.FullName);

                var globalId = ReadMetaData(MetaDataFile(unpackFolder)).globalId;

                var project = new CompactProject(globalId, projectFile, unpackFolder, projectData);
                project.ManagedFiles.UsersFile.Open();
                project.IsLoaded = true;
                return project;
            }
            catch (Exception e)
            {
                projectData.Reset();
                if (Directory.Exists(unpackFolder.FullName))
                    unpackFolder.Delete(true);

                if (e is InvalidDataException || e is System.Xml.XmlException || e is FormatException)
                    throw new InvalidDataException("The file is no project file or is damaged", e);
                throw;
            }
        }

        /// <summary>
        /// Authenticates a user in a loaded project. The user is looked for by its id among the project's users
        /// and authenticated with its password hash
        /// </summary>
        /// <param name="project">The loaded project</param>
        /// <param name="projectData">The project data the project is loaded in</param>
        /// <param name="user">The user (e.g., the user just created for a new project)</param>
        /// <returns>The user of the project, or null when the project has no such user or the password does not match</returns>
        public static SimUser AuthenticateUserAfterLoading(HierarchicalProject project, ExtendedProjectData projectData, SimUser user)
        {
            CheckLoaded(project, projectData);
            if (user == null)
                return null;

            var projectUser = projectData.UsersManager.Users.FirstOrDefault(x => x.Id == user.Id);
            if (projectUser != null && projectData.UsersManager.Authenticate(projectUser, user.PasswordHash, true))
                return projectUser;
            return null;
        }

        /// <summary>
        /// Authenticates the user of a loaded project through an authentication service (stored credentials or a
        /// login dialog). The service sets the current user and the encryption key of the users manager
        /// </summary>
        /// <param name="project">The loaded project</param>
        /// <param name="projectData">The project data the project is loaded in</param>
        /// <param name="authenticationService">The service asking for the user</param>
        /// <returns>The authenticated user, or null when nobody logged in</returns>
        public static SimUser AuthenticateUserAfterLoading(HierarchicalProject project, ExtendedProjectData projectData,
            IAuthenticationService authenticationService)
        {
            CheckLoaded(project, projectData);
            if (authenticationService == null)
                throw new ArgumentNullException(nameof(authenticationService));

            return authenticationService.Authenticate(projectData.UsersManager, ((CompactProject)project).ProjectFile);
        }

        /// <summary>
        /// Reads the data of a loaded project into the project data, after a user has been authenticated
        /// (<see cref="SimUsersManager.CurrentUser"/> is set)
        /// </summary>
        /// <param name="project">The loaded project</param>
        /// <param name="projectData">The project data the project is loaded in</param>
        /// <exception cref="InvalidOperationException">Thrown when no user is authenticated or the project is open already</exception>
        /// <exception cref="InvalidDataException">Thrown when a data file of the project is damaged</exception>
        public static void OpenAfterAuthentication(HierarchicalProject project, ExtendedProjectData projectData)
        {
            CheckLoaded(project, projectData);
            if (projectData.UsersManager.CurrentUser == null)
                throw new InvalidOperationException("No user has been authenticated");
            if (project.IsOpened)
                throw new InvalidOperationException("The project is open already");

            try
            {
                foreach (var file in project.ManagedFiles.DataFiles)
                    file.Open();
                LoadChildProjects(project, ReadMetaData(MetaDataFile(project.ProjectUnpackFolder)).childProjects);
            }
            catch (Exception e) when (e is InvalidDataException || e is System.Xml.XmlException || e is FormatException)
            {
                // The project stays loaded but closed, with no partly read data
                projectData.ClearData();
                throw new InvalidDataException("The data of the project is damaged", e);
            }

            project.AttachChangeTracking();
            project.IsOpened = true;
            project.ContainsUnsavedChanges = false;
            project.EnableProjectUnpackFolderWatcher();
        }

        #endregion

        #region Save

        /// <summary>
        /// Writes the data of an open project into its project file
        /// </summary>
        /// <param name="project">The open project</param>
        public static void Save(HierarchicalProject project)
        {
            if (!(project is CompactProject compact))
                throw new ArgumentException("Only compact projects can be saved", nameof(project));

            SaveAs(project, compact.ProjectFile);
            project.ContainsUnsavedChanges = false;
        }

        /// <summary>
        /// Writes the data of an open project into another file. The project stays on its own project file
        /// </summary>
        /// <param name="project">The open project</param>
        /// <param name="projectFile">The file to write (an existing file is replaced)</param>
        public static void SaveAs(HierarchicalProject project, FileInfo projectFile)
        {
            if (project == null)
                throw new ArgumentNullException(nameof(project));
            if (projectFile == null)
                throw new ArgumentNullException(nameof(projectFile));
            if (!project.IsOpened)
                throw new InvalidOperationException("The project is not open");

            WriteProjectFiles(project);
            Pack(project.ProjectUnpackFolder, projectFile);
        }

        #endregion

        #region Close, Unload

        /// <summary>
        /// Closes an open project: its data is no longer tracked and, when asked for, removed from the data managers.
        /// The files stay unpacked until <see cref="Unload"/>
        /// </summary>
        /// <param name="project">The open project</param>
        /// <param name="removeData">When True, the data of the project is removed from the data managers</param>
        public static void Close(HierarchicalProject project, bool removeData)
        {
            if (project == null)
                throw new ArgumentNullException(nameof(project));
            if (!project.IsOpened)
                return;

            project.DisableProjectUnpackFolderWatcher();
            project.DetachChangeTracking();
            project.IsOpened = false;

            if (removeData)
                project.AllProjectDataManagers.ClearData();
        }

        /// <summary>
        /// Unloads a closed project: removes its users from the data managers and deletes its unpack folder
        /// </summary>
        /// <param name="project">The project</param>
        /// <exception cref="InvalidOperationException">Thrown when the project is still open</exception>
        /// <exception cref="ProjectFileDeleteException">Thrown when files of the unpack folder cannot be deleted</exception>
        public static void Unload(HierarchicalProject project)
        {
            if (project == null)
                throw new ArgumentNullException(nameof(project));
            if (project.IsOpened)
                throw new InvalidOperationException("The project has to be closed first");
            if (!project.IsLoaded)
                return;

            var errors = new List<(string, ProjectErrorCode, object)>();

            // Child projects are only loaded (not opened) by their parent; they are unloaded with it unless
            // another project holds them
            foreach (var child in project.Children.ToList())
            {
                project.Children.Remove(child);
                if (child.ParentProjects.Count == 0 && child.IsLoaded && !child.IsOpened)
                {
                    try
                    {
                        Unload(child);
                        child.AllProjectDataManagers.Reset();
                    }
                    catch (ProjectFileDeleteException e)
                    {
                        errors.AddRange(e.Files);
                    }
                }
            }

            var users = project.AllProjectDataManagers.UsersManager;
            users.CurrentUser = null;
            users.Users.Clear();
            project.IsLoaded = false;

            DeleteFolder(project.ProjectUnpackFolder, errors);
            if (errors.Count > 0)
                throw new ProjectFileDeleteException(errors);
        }

        #endregion

        #region Helpers

        private static void CheckLoaded(HierarchicalProject project, ExtendedProjectData projectData)
        {
            if (project == null)
                throw new ArgumentNullException(nameof(project));
            if (projectData == null)
                throw new ArgumentNullException(nameof(projectData));
            if (!project.IsLoaded || project.AllProjectDataManagers != projectData)
                throw new InvalidOperationException("The project is not loaded in this project data");
        }

        private static void WriteProjectFiles(HierarchicalProject project)
        {
            // Site plans, maps and the loaded geometry models are resource files: they are written before the folder is packed
            project.AllProjectDataManagers.SitePlannerManager.Save();
            foreach (var model in project.AllProjectDataManagers.GeometryModels.Models)
                SimGeoIO.Save(model, model.File, SimGeoIO.WriteMode.Plaintext);

            WriteMetaData(MetaDataFile(project.ProjectUnpackFolder), project);
            project.ManagedFiles.UsersFile.Save();
            foreach (var file in project.ManagedFiles.DataFiles)
                file.Save();
        }

        private static void Pack(DirectoryInfo folder, FileInfo projectFile)
        {
            // The archive is written next to the target first, so a failed write leaves the old project file intact
            var tempFile = projectFile.FullName + ".tmp";
            if (File.Exists(tempFile))
                File.Delete(tempFile);

            ZipFile.CreateFromDirectory(folder.FullName, tempFile);

            if (File.Exists(projectFile.FullName))
                File.Delete(projectFile.FullName);
            File.Move(tempFile, projectFile.FullName);
            projectFile.Refresh();
        }

        private static FileInfo MetaDataFile(DirectoryInfo unpackFolder)
        {
            return new FileInfo(Path.Combine(unpackFolder.FullName, ManagedFileCollection.MetaDataFileName));
        }

        private static void WriteMetaData(FileInfo file, HierarchicalProject project)
        {
            // Child projects are stored by the full path of their project file
            new XDocument(new XElement(MetaDataElement,
                new XAttribute(VersionAttribute, Version),
                new XAttribute(GlobalIdAttribute, project.GlobalID),
                project.Children.OfType<CompactProject>().Select(x => new XElement(ChildProjectElement, new XAttribute(PathAttribute, x.ProjectFile.FullName)))
                )).Save(file.FullName);
        }

        private static (Guid globalId, List<string> childProjects) ReadMetaData(FileInfo file)
        {
            if (!file.Exists)
                throw new InvalidDataException("The project file contains no meta data");

            var root = XDocument.Load(file.FullName).Root;
            if (root == null || root.Name != MetaDataElement)
                throw new InvalidDataException("The project file contains no meta data");
            if ((int?)root.Attribute(VersionAttribute) > Version)
                throw new InvalidDataException("The project file was written by a newer version");

            return (Guid.Parse((string)root.Attribute(GlobalIdAttribute)),
                root.Elements(ChildProjectElement).Select(x => (string)x.Attribute(PathAttribute)).ToList());
        }

        private static void LoadChildProjects(HierarchicalProject project, List<string> childProjects)
        {
            var projectData = project.AllProjectDataManagers;
            foreach (var path in childProjects)
            {
                // A child project which has been moved, deleted or damaged is left out
                var file = new FileInfo(path);
                if (!file.Exists)
                    continue;

                var childData = new ExtendedProjectData(projectData.SynchronizationContext, projectData.DispatcherTimerFactory);
                try
                {
                    var child = Load(file, childData);
                    if (child.GlobalID != project.GlobalID && !project.Children.Any(x => x.GlobalID == child.GlobalID))
                        project.Children.Add(child);
                    else
                    {
                        Unload(child);
                        childData.Reset();
                    }
                }
                catch (InvalidDataException)
                {
                }
            }
        }

        private static void DeleteFolder(DirectoryInfo folder, List<(string, ProjectErrorCode, object)> errors)
        {
            folder.Refresh();
            if (!folder.Exists)
                return;

            foreach (var file in folder.GetFiles())
            {
                try
                {
                    file.Delete();
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    errors.Add((file.FullName, ProjectErrorCode.IOError, e));
                }
            }
            foreach (var directory in folder.GetDirectories())
                DeleteFolder(directory, errors);

            try
            {
                folder.Delete(false);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                if (errors.Count == 0)
                    errors.Add((folder.FullName, ProjectErrorCode.IOError, e));
            }
        }

        #endregion
    }
}
