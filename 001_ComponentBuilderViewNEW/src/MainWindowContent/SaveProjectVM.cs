/*
 * Drives the main window's save, save-as, save-copy and new-project commands, working on the
 * project and recent-file entry held by MainWindowVM. The three save commands are enabled only
 * while a project is open, and they re-check that state whenever the main window reports a project
 * change. Save As writes the project to a new file, then closes the project and reopens it from
 * that file. Save Copy writes the file but keeps working on the original. New project closes any
 * open project and asks for a target file and an administrator account. It then writes the file,
 * loads and authenticates it, registers it in the recent list and seeds it with one component.
 */
using ComponentBuilder.Settings;
using ComponentBuilder.ViewNEW.MainWindowContent;
using ComponentBuilder.ViewNEW.Users;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.Exceptions;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Input;
using Lang = SIMULTAN.Lang;

namespace ComponentBuilder.ViewNEW.MainWindowContent
{
    public class SaveProjectVM
    {
        private ExtendedProjectData projectData;
        private MainWindowVM mainWindowVM;
        private IServicesProvider servicesProvider;

        public LCommand SaveCommand { get; }
        public LCommand SaveAsCommand { get; }
        public LCommand SaveCopyCommand { get; }
        public ICommand NewCommand { get; }

        public SaveProjectVM(MainWindowVM mainWindowVM, ExtendedProjectData projectData, IServicesProvider servicesProvider)
        {
            this.projectData = projectData;
            this.mainWindowVM = mainWindowVM;
            this.servicesProvider = servicesProvider;

            // CanExecute of the save commands reads IsProjectOpen, so they are told to re-evaluate
            // whenever the main window switches project.
            this.mainWindowVM.ProjectChanged += MainWindowVM_ProjectChanged;

            this.SaveCommand = new LCommand((x) => OnSaveCommand(),
                (x) => this.mainWindowVM.IsProjectOpen);
            this.SaveAsCommand = new LCommand((x) => OnSaveAsCommand(),
                (x) => this.mainWindowVM.IsProjectOpen);
            this.SaveCopyCommand = new LCommand((x) => OnSaveCopyCommand(),
                (x) => this.mainWindowVM.IsProjectOpen);
            this.NewCommand = new LCommand((x) => OnNewCommand());
        }

        private void MainWindowVM_ProjectChanged(object sender, EventArgs e)
        {
            this.SaveCommand.RaiseExecuteChanged();
            this.SaveAsCommand.RaiseExecuteChanged();
            this.SaveCopyCommand.RaiseExecuteChanged();
        }

        private void OnSaveCommand()
        {
            this.Save();
        }

        private void OnSaveAsCommand()
        {
            try
            {
                FileInfo file = servicesProvider.GetService<ISaveFileService>()
                    .SaveFile(Lang.CM_SAVEAS_DIAG_TITLE,
                        Lang.SIM_FILTER_SIMULTANPROJECT + "|" + Lang.SIM_FILTER_ALL_FILES,
                        Path.GetFileNameWithoutExtension(this.mainWindowVM.CurrentProjectFile.File.Name));
                if (file != null)
                {
                    // Picking the file the compact project already lives in (compared
                    // case-insensitively) falls back to a plain Save, which also updates the
                    // backup and avoids the close and reopen.
                    if (this.mainWindowVM.CurrentProject is CompactProject && string.Equals(file.FullName, ((this.mainWindowVM.CurrentProject as CompactProject).ProjectFile.FullName), StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.Save();
                    }
                    else
                    {
                        // After writing to another path the project is closed and reopened from
                        // the new file. If closing is declined or CloseProjectVM is null, the copy
                        // stays written but the project remains open on its old file.
                        ZipProjectIO.SaveAs(this.mainWindowVM.CurrentProject, file);
                        this.mainWindowVM.CurrentProjectFile.LastAccess = DateTime.Now;

                        bool? result = this.mainWindowVM.CloseProjectVM?.CloseProject();

                        if (result == true)
                            this.mainWindowVM.OpenProjectVM?.OpenProject(new RecentFileInfo(file, DateTime.Now));
                    }
                }
            }
            catch (Exception ex) when (!System.Diagnostics.Debugger.IsAttached)
            {
                var createdFile = ExceptionToFileWriter.Write(ex);
                servicesProvider.GetService<IMessageService>()
                    .ShowMessage(string.Format(Lang.CM_SAVEAS_FAILED, createdFile.FullName),
                                 Lang.CM_SAVEAS_FAILED_TITLE);
            }

            // Runs after success or failure and touches whichever recent-file entry is current at
            // this point.
            if (this.mainWindowVM.IsProjectOpen)
                this.mainWindowVM.CurrentProjectFile.LastAccess = DateTime.Now;
        }

        private void OnSaveCopyCommand()
        {
            try
            {
                // The suggested name is Lang.GEO_COPY_NAME_FORMAT applied to the current file name
                // without its extension.
                FileInfo target = servicesProvider.GetService<ISaveFileService>()
                    .SaveFile(Lang.CM_SAVEAS_DIAG_TITLE,
                        Lang.SIM_FILTER_SIMULTANPROJECT + "|" + Lang.SIM_FILTER_ALL_FILES,
                        string.Format(Lang.GEO_COPY_NAME_FORMAT, Path.GetFileNameWithoutExtension(this.mainWindowVM.CurrentProjectFile.File.Name)));

                if (target != null)
                {
                    // Unlike Save As, the open project stays bound to its original file
                    // afterwards.
                    ZipProjectIO.SaveAs(this.mainWindowVM.CurrentProject, target);
                    this.mainWindowVM.CurrentProjectFile.LastAccess = DateTime.Now;
                }
            }
            catch (Exception ex)
            {
                var createdFile = ExceptionToFileWriter.Write(ex);
                servicesProvider.GetService<IMessageService>()
                    .ShowMessage(string.Format(Lang.CM_SAVEAS_FAILED, createdFile.FullName),
                                 Lang.CM_SAVEAS_FAILED_TITLE);
            }

            this.mainWindowVM.CurrentProjectFile.LastAccess = DateTime.Now;
        }

        private void OnNewCommand()
        {
            // A declined close aborts the whole command before any dialog appears.
            if (this.mainWindowVM.IsProjectOpen)
            {
                if(!this.mainWindowVM.CloseProjectVM.CloseProject())
                    return;
            }

            // Both the service lookup and the dialog may yield null, and in either case no project
            // is created.
            var file = servicesProvider.GetService<ISaveFileService>()
                ?.SaveFile(Lang.CM_NEW_PROJECT_DIAG_TITLE,
                           Lang.SIM_FILTER_SIMULTANPROJECT + "|" + Lang.SIM_FILTER_ALL_FILES);
            if (file != null)
            {
                try
                {
                    this.NewProject(file);
                }
                catch (Exception) when (!System.Diagnostics.Debugger.IsAttached)
                {
                    this.servicesProvider.GetService<IMessageService>()
                        ?.ShowMessage(Lang.CM_FAILED_TO_CREATE_PROJECT, Lang.CM_FAILED_TO_CREATE_PROJECT_TITLE);
                }
            }
        }

        /// <summary>
        /// Creates a new project
        /// </summary>
        /// <param name="target">The target file</param>
        public bool NewProject(FileInfo target)
        {
            if (target == null)
                throw new System.ArgumentNullException($"{nameof(target)} may not be null");

            // A fresh 32-byte key from a cryptographic random generator becomes the new project's
            // encryption key.
            byte[] encryptionKey = new byte[32];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(encryptionKey);

            // A standalone users manager holding that key backs the account dialog, which supplies
            // the password hash and EncryptedEncryptionKey for the first user.
            SimUsersManager usersManager = new SimUsersManager();
            usersManager.EncryptionKey = encryptionKey;

            NewUserDialogVM newUserVM = new NewUserDialogVM(usersManager)
            {
                Role = SimUserRole.Administrator,
                AllowRoleSelection = false,
            };

            NewUserDialog newUserDiag = new NewUserDialog(newUserVM)
            {
                Owner = this.mainWindowVM.Window,
                Title = SIMULTAN.Lang.CM_NEW_PROJECT_USERDIAG_TITLE
            };
            // Any dialog result other than true skips creation and ends in return false.
            if (newUserDiag.ShowWindowDialog() == true)
            {
                SimUser user = new SimUser(Guid.NewGuid(), newUserVM.Username, newUserVM.PasswordHash, newUserVM.EncryptedEncryptionKey, SimUserRole.Administrator);

                var temp = System.IO.Path.GetTempPath();

                // A separate ExtendedProjectData, sharing the main window's synchronization
                // context and timer factory, is used only to write the new file; loading below
                // goes into the main window's data.
                var data = new ExtendedProjectData(this.mainWindowVM.ProjectData.SynchronizationContext, this.mainWindowVM.ProjectData.DispatcherTimerFactory);

                data.UsersManager.EncryptionKey = encryptionKey;

                ZipProjectIO.NewProject(target, temp, data, user);

                // FileInfo caches file state, so a new instance is needed for Exists to reflect
                // the file just written.
                target = new FileInfo(target.FullName);
                if (target.Exists)
                {
                    HierarchicalProject project = ZipProjectIO.Load(target, this.mainWindowVM.ProjectData);
                    // Authentication uses the in-memory user just created; a null result shows the
                    // failure message, and the loaded project is never opened.
                    var currentUser = ZipProjectIO.AuthenticateUserAfterLoading(project, this.mainWindowVM.ProjectData, user);
                    if (currentUser == null)
                    {
                        this.servicesProvider.GetService<IMessageService>()?.ShowMessage(Lang.CM_FAILED_TO_CREATE_PROJECT, Lang.CM_FAILED_TO_CREATE_PROJECT_TITLE);
                        return false;
                    }

                    // Current user and key are set on the main window's users manager before
                    // OpenAfterAuthentication is called.
                    this.mainWindowVM.ProjectData.UsersManager.CurrentUser = currentUser;
                    this.mainWindowVM.ProjectData.UsersManager.EncryptionKey = encryptionKey;

                    ZipProjectIO.OpenAfterAuthentication(project, this.mainWindowVM.ProjectData);

                    // Full paths are compared exactly here, so a path differing only in case
                    // counts as new; an existing entry is reused without updating its LastAccess.
                    var recent = AppSettings.Instance.RecentProjects.FirstOrDefault(x => x.File.FullName == target.FullName);
                    if (recent == null)
                    {
                        recent = new RecentFileInfo(target, DateTime.Now);
                        AppSettings.Instance.RecentProjects.Add(recent);

                        // Removes the entry with the oldest LastAccess, using ArgMin's Item3 as
                        // its index, until the limit holds. With a limit of 10 and 10 stored
                        // entries, adding this one gives 11, and one removal brings it back to 10.
                        while (AppSettings.Instance.RecentProjects.Count > AppSettings.Instance.MaxRecentProjectCount)
                        {
                            var oldest = AppSettings.Instance.RecentProjects.ArgMin(rp => rp.LastAccess);
                            AppSettings.Instance.RecentProjects.RemoveAt(oldest.Item3);
                        }
                    }

                    this.mainWindowVM.CurrentProjectFile = recent;
                    this.mainWindowVM.CurrentProject = project;

                    // Every new project starts with one component named
                    // Lang.CM_COMPONENT_NEW_NAME, slotted under the default "undefined" taxonomy
                    // entry.
                    SimTaxonomyEntry undefined = SimDefaultSlotKeys.GetDefaultSlot(project.AllProjectDataManagers.Taxonomies, "undefined");
                    SimComponent component = new SimComponent() { Name = Lang.CM_COMPONENT_NEW_NAME };
                    component.Slots.Add(new SimTaxonomyEntryReference(undefined));
                    project.AllProjectDataManagers.Components.Add(component);

                    return true;
                }

                // Reached when the target file is still missing after creation.
                this.servicesProvider.GetService<IMessageService>()
                    ?.ShowMessage(Lang.CM_FAILED_TO_CREATE_PROJECT, Lang.CM_FAILED_TO_CREATE_PROJECT_TITLE);
                return false;
            }

            return false;
        }

        public void Save()
        {
            if (this.mainWindowVM.IsProjectOpen)
            {
                // For compact projects the backup file is updated before saving; with no project
                // open the method does nothing.
                if (this.mainWindowVM.CurrentProject is CompactProject)
                    (this.mainWindowVM.CurrentProject as CompactProject).UpdateBackupFile();

                ZipProjectIO.Save(this.mainWindowVM.CurrentProject);
                this.mainWindowVM.CurrentProjectFile.LastAccess = DateTime.Now;
            }
        }
    }
}
