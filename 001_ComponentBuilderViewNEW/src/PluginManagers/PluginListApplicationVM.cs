using ComponentBuilder.Settings;
using ComponentBuilder.ViewNEW.AutoUpdate;
using ComponentBuilder.ViewNEW.PluginManagers.VersionDialog;
using SIMULTAN;
using SIMULTAN.AutoUpdate.Client;
using SIMULTAN.Plugins;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.Windows;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.PluginManagers
{
    /// <summary>
    /// Base ViewModel for displaying Plugins
    /// </summary>
    public class PluginListApplicationVM : BasePluginListVM
    {
        #region Generic data related to the list

        /// <inheritdoc/>
        public override string VersionText => Assembly.GetEntryAssembly().GetName().Version.ToString(3);

        /// <summary>
        /// A text representing the version this list's update server is currently hosting.
        /// Not displayed if no update is available
        /// </summary>
        public string UpdateVersionText { get; }

        /// <inheritdoc/>
        public override string Author => Lang.CM_PM_APPAUTHOR;

        /// <inheritdoc/>
        public override List<PluginLinkVM> Links { get; }

        /// <inheritdoc/>
        public override PluginListGroupType GroupingType => PluginListGroupType.Application;

        /// <inheritdoc/>
        public override string SortingText => "";

        #endregion


        #region Update related functions

        /// <inheritdoc/>
        public override bool CanUpdateAll => CanUpdate;

        /// <summary>
        /// Triggers an update to the latest version for the application
        /// </summary>
        public ICommand UpdateCommand { get; }

        /// <summary>
        /// Triggers an update/downgrade to a selected version for the 
        /// application
        /// </summary>
        public ICommand UpdateToVersionCommand { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="updateService">This application's update service</param>
        /// <param name="parentVM">The hosting list's viewmodel</param>
        public PluginListApplicationVM(UpdateService updateService, PluginManagerVM parentVM, IServicesProvider servicesProvider) : base(parentVM, servicesProvider)
        {
            // Any failure to query the server marks it unreachable, which also disables choosing a
            // specific version.
            try
            {
                System.Version latestVer = Updater.LatestVersion(updateService);
                // Compares all four version parts, so a build that differs only in the fourth part
                // still counts as older.
                this.CanUpdate = Assembly.GetEntryAssembly().GetName().Version < latestVer;
                if (this.CanUpdate)
                {
                    this.UpdateVersionText = string.Format(Lang.CM_UPDATE_UPDATEVERSION, latestVer.ToString(3));
                }
                else
                {
                    this.UpdateVersionText = string.Empty;
                }
            }
            catch (Exception)
            {
                this.CanUpdate = false;
                parentVM.IsServerUnreachable = true;
            }

            this.Links = new List<PluginLinkVM>
            {
                new PluginLinkVM(Lang.CM_PLUGIN_HOMEPAGE, Lang.CM_PLUGIN_HOMEPAGE_URI),
                new PluginLinkVM(Lang.CM_PLUGIN_LICENSE, Lang.CM_PLUGIN_LICENSE_URI)
            };

            this.UpdateCommand = new LCommand((x) => this.OnUpdateCommand(), (x) => this.CanUpdate);
            // Depends only on server reachability, not on whether a newer version exists, so
            // downgrades stay possible.
            this.UpdateToVersionCommand = new LCommand((x) => this.OnUpdateToVersionCommand(), (x) => !parentVM.IsServerUnreachable);
        }


        /// <summary>
        /// The logic executed when the update version button is pressed.
        /// Opens a new version selection window
        /// </summary>
        private void OnUpdateToVersionCommand()
        {
            SelectApplicationVersionDialogVM selectVm = new SelectApplicationVersionDialogVM();
            SelectVersionDialog dialog = new SelectVersionDialog(selectVm) { Owner = this.ParentVM.Window };
            bool? result = dialog.ShowWindowDialog();
            if (result == true)
            {
                // Compares only the first three parts, matching the versions offered in the
                // dialog; picking the running version does nothing.
                if (Assembly.GetEntryAssembly().GetName().Version.GetVersion(3) != selectVm.SelectedVersion.Version)
                {
                    try
                    {
                        UpdateService updateService = new UpdateService(AppSettings.Instance.UpdateServiceUri);
                        System.Version targetVersion = selectVm.SelectedVersion.Version;
                        List<IUpdaterTask> tasks = new List<IUpdaterTask> { this.GetUpdateTask(ref targetVersion, updateService) };

                        foreach (ISimPlugin plugin in PluginManager.Instance.Plugins)
                        {
                        }

                        Updater.Update(tasks, this.ServiceProvider);
                    }
                    catch (Exception e)
                    {
                        this.ParentVM.ShowUpdateFailed(e);
                    }
                }
            }
        }

        /// <summary>
        /// The logic to execute when the update button is pressed.
        /// Updates this application to the latest version
        /// </summary>
        private void OnUpdateCommand()
        {
            if (CanUpdate)
            {
                try
                {
                    FileInfo location = new FileInfo(Assembly.GetEntryAssembly().Location);
                    DirectoryInfo applicationLocation = new DirectoryInfo(Path.GetDirectoryName(location.FullName));

                    System.Version targetVersion = null;

                    List<IUpdaterTask> tasks = new List<IUpdaterTask>
                    {
                        this.GetUpdateTask(ref targetVersion, new UpdateService(AppSettings.Instance.UpdateServiceUri))
                    };

                    Updater.Update(tasks, this.ServiceProvider);

                }
                catch (Exception e)
                {
                    this.ParentVM.ShowUpdateFailed(e);
                }
            }
        }

        /// <summary>
        /// Returns the update task for this application
        /// </summary>
        /// <param name="version">If this is null, update to the latest version.
        ///     Outputs the version used.
        /// </param>
        /// <param name="updateService">The update service</param>
        /// <returns></returns>
        public IUpdaterTask GetUpdateTask(ref System.Version version, UpdateService updateService)
        {
            try
            {
                if (version == null)
                {
                    // With no target version and nothing newer, no task is created and null is
                    // returned.
                    if (!this.CanUpdate) { return null; }
                    // The latest version is written back through the ref parameter so callers know
                    // which version was chosen.
                    version = Updater.LatestVersion(updateService);
                }

                FileInfo location = new FileInfo(Assembly.GetEntryAssembly().Location);
                DirectoryInfo applicationLocation = new DirectoryInfo(Path.GetDirectoryName(location.FullName));
                return new ApplicationUpdaterTask(applicationLocation, updateService, version);
            }
            catch (Exception)
            {
                // Any failure yields null, so callers may pass a list holding a null task to the
                // updater.
                return null;
            }
        }

        #endregion
    }
}
