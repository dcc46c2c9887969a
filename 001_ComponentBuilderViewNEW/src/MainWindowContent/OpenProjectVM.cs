using ComponentBuilder.Settings;
using ComponentBuilder.ViewNEW.MainWindowContent.RecentProjects;
using SIMULTAN.Data.Users;
using SIMULTAN.Exceptions;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Lang = SIMULTAN.Lang;

namespace ComponentBuilder.ViewNEW.MainWindowContent
{
    /// <summary>
    /// View model behind the open command and the list of recent projects: it closes the open project, loads the chosen
    /// file, logs the user in and hands the project to the main window
    /// </summary>
    public class OpenProjectVM
    {
        private ExtendedProjectData projectData;
        private MainWindowVM mainWindowVM;
        private IServicesProvider servicesProvider;

        #region Properties

        /// <summary>
        /// Opens a project chosen in a file dialog
        /// </summary>
        public ICommand OpenCommand { get; }

        /// <summary>
        /// The recent projects (<see cref="AppSettings.RecentProjects"/>), the last accessed first
        /// </summary>
        public ObservableCollection<RecentCompactProjectVM> RecentProjects { get; }

        #endregion

        /// <summary>
        /// Creates a new <see cref="OpenProjectVM"/>
        /// </summary>
        /// <param name="mainWindowVM">The view model of the main window</param>
        /// <param name="projectData">The project data the projects are loaded into</param>
        /// <param name="servicesProvider">The services of the application</param>
        public OpenProjectVM(MainWindowVM mainWindowVM, ExtendedProjectData projectData, IServicesProvider servicesProvider)
        {
            this.mainWindowVM = mainWindowVM;
            this.projectData = projectData;
            this.servicesProvider = servicesProvider;

            this.OpenCommand = new LCommand(x => OnOpenCommand());

            this.RecentProjects = new ObservableCollection<RecentCompactProjectVM>();
            UpdateRecentProjects();
            AppSettings.Instance.RecentProjects.CollectionChanged += RecentProjects_CollectionChanged;
        }

        private void RecentProjects_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateRecentProjects();
        }

        private void UpdateRecentProjects()
        {
            this.RecentProjects.Clear();
            foreach (var file in AppSettings.Instance.RecentProjects.OrderByDescending(x => x.LastAccess))
                this.RecentProjects.Add(new RecentCompactProjectVM(file, this));
        }

        private void OnOpenCommand()
        {
            var file = this.servicesProvider.GetService<IOpenFileService>()
                ?.OpenFile(Lang.CM_OPEN_PROJECT_TITLE, Lang.SIM_FILTER_SIMULTANPROJECT + "|" + Lang.SIM_FILTER_ALL_FILES);
            if (file != null)
                OpenProject(new RecentFileInfo(file, DateTime.Now));
        }

        /// <summary>
        /// Closes the open project and opens a project file. The user logs in through the <see cref="IAuthenticationService"/>
        /// unless a user is given
        /// </summary>
        /// <param name="file">The project file</param>
        /// <param name="user">The user who opens the project, or null to ask for a login</param>
        /// <param name="encryptionKey">The decrypted encryption key of the project when <paramref name="user"/> is given</param>
        /// <returns>True when the project has been opened</returns>
        public bool OpenProject(RecentFileInfo file, SimUser user = null, byte[] encryptionKey = null)
        {
            if (this.mainWindowVM.IsProjectOpen && !this.mainWindowVM.CloseProjectVM.CloseProject())
                return false;

            HierarchicalProject project = null;
            try
            {
                project = ZipProjectIO.Load(file.File, this.projectData);

                SimUser currentUser;
                if (user != null)
                {
                    currentUser = ZipProjectIO.AuthenticateUserAfterLoading(project, this.projectData, user);
                    this.projectData.UsersManager.CurrentUser = currentUser;
                    this.projectData.UsersManager.EncryptionKey = encryptionKey;
                }
                else
                    currentUser = ZipProjectIO.AuthenticateUserAfterLoading(project, this.projectData,
                        this.servicesProvider.GetService<IAuthenticationService>());

                // Nobody logged in: the project is dropped again
                if (currentUser == null)
                {
                    ZipProjectIO.Unload(project);
                    this.projectData.Reset();
                    return false;
                }

                this.mainWindowVM.IsLoading = true;
                ZipProjectIO.OpenAfterAuthentication(project, this.projectData);

                var recent = AppSettings.Instance.RecentProjects.FirstOrDefault(x =>
                    string.Equals(x.File.FullName, file.File.FullName, StringComparison.InvariantCultureIgnoreCase));
                if (recent == null)
                {
                    recent = file;
                    AppSettings.Instance.RecentProjects.Add(recent);
                    while (AppSettings.Instance.RecentProjects.Count > AppSettings.Instance.MaxRecentProjectCount)
                        AppSettings.Instance.RecentProjects.Remove(AppSettings.Instance.RecentProjects.OrderBy(x => x.LastAccess).First());
                }
                recent.LastAccess = DateTime.Now;

                this.mainWindowVM.CurrentProjectFile = recent;
                this.mainWindowVM.CurrentProject = project;
                return true;
            }
            catch (Exception ex) when (!Debugger.IsAttached)
            {
                ExceptionToFileWriter.Write(ex, file.File.FullName);

                if (project != null && project.IsLoaded)
                {
                    ZipProjectIO.Close(project, true);
                    ZipProjectIO.Unload(project);
                }
                this.projectData.Reset();

                this.servicesProvider.GetService<IMessageService>()?.ShowMessage(Lang.CM_OPEN_FAILED, Lang.CM_OPEN_FAILED_TITLE, MessageType.Error);
                return false;
            }
            finally
            {
                this.mainWindowVM.IsLoading = false;
            }
        }
    }
}
