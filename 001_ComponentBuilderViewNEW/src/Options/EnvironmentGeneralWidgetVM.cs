/*
 * View model for the general environment options page, covering the theme, UI culture and update
 * branch. Apply writes the theme and culture to the global settings. If the chosen branch differs
 * from the stored one, Apply builds one updater task for the application plus one per updatable
 * plugin, stores the new branch and starts the update. ConformApply asks the user to confirm that
 * branch switch first. WarnSettingsInvalid compares the selection with the stored branch.
 */
using ComponentBuilder.Settings;
using ComponentBuilder.ViewNEW.Options.Environment;
using SIMULTAN.UI.Localize;
using System.Resources;
using System.Reflection;
using System;
using System.Collections.Generic;
using System.Windows;
using System.IO;
using SIMULTAN;
using System.Windows.Data;
using System.Globalization;
using SIMULTAN.UI.Services;
using SIMULTAN.Plugins;
using SIMULTAN.AutoUpdate.Client;
using ComponentBuilder.ViewNEW.AutoUpdate;

namespace ComponentBuilder.ViewNEW.Options
{
    public partial class EnvironmentGeneralWidgetVM : BaseOptionsWidgetVM
    {
        public List<ThemeSelectionVM> Themes { get; }

        private ThemeSelectionVM selectedTheme;
        public ThemeSelectionVM SelectedTheme
        {
            get { return this.selectedTheme; }
            set
            {
                this.selectedTheme = value;
                this.NotifyPropertyChanged(nameof(SelectedTheme));
            }
        }

        public CollectionView AvailableCultures { get; }

        private CultureInfo selectedCulture;
        public CultureInfo SelectedCulture
        {
            get { return this.selectedCulture; }
            set
            {
                this.selectedCulture = value;
                this.NotifyPropertyChanged(nameof(SelectedCulture));
            }
        }

        private UpdateService updateService;
        public List<UpdateBranchVM> Branches { get; private set; }

        private UpdateBranchVM selectedBranch;
        public UpdateBranchVM SelectedBranch
        {
            get { return this.selectedBranch; }
            set
            {
                // Notifies only on a real change. It also raises WarnSettingsInvalid, because that
                // property is computed from selectedBranch.
                if (this.selectedBranch != value)
                {
                    this.selectedBranch = value;
                    this.NotifyPropertyChanged(nameof(SelectedBranch));
                    this.NotifyPropertyChanged(nameof(this.WarnSettingsInvalid));
                }
            }
        }

        public bool ServerAvailable { get; private set; }

        private bool iKnowWhatImDoing;
        public bool IKnowWhatImDoing
        {
            get { return this.iKnowWhatImDoing; }
            set
            {
                this.iKnowWhatImDoing = value;
                this.NotifyPropertyChanged(nameof(this.IKnowWhatImDoing));
                // EnableUpdaterContent is derived from this flag, so bindings on it must be
                // refreshed too.
                this.NotifyPropertyChanged(nameof(this.EnableUpdaterContent));
            }
        }

        public bool EnableUpdaterContent => this.IKnowWhatImDoing && ServerAvailable;
        
        /// <summary>
        /// True only when a branch is selected and it differs from AppSettings.UpdateServiceBranch.
        /// For example, with "release" stored and "dev" selected it is true, and with nothing
        /// selected it is false.
        /// </summary>
        public bool WarnSettingsInvalid
        {
            get
            {
                if (this.selectedBranch == null) return false;

                if(this.selectedBranch.Branch != AppSettings.Instance.UpdateServiceBranch) return true;

                return false;
            }
        }

        /// <summary>
        /// Returns true only when a branch switch is pending and the message service answers No.
        /// With no IMessageService, mb is null and the method returns false.
        /// </summary>
        public override bool ConformApply()
        {
            if (this.selectedBranch != null && this.selectedBranch.Branch != AppSettings.Instance.UpdateServiceBranch)
            {
                var mb = this.ServiceProvider.GetService<IMessageService>()
                    ?.ShowMessage(Lang.CM_OPT_VERSION_CONFORM_UPDATE, MessageBoxButton.YesNo,
                    MessageBoxResult.No, Lang.CM_OPT_VERSION_CONFORM_UPDATE_TITLE, MessageType.Information);
                if (mb.HasValue && mb.Value == MessageBoxResult.No)
                {
                    return true;
                }
            }
            return false;
        }

        public override bool Apply()
        {
            // SelectedTheme and SelectedCulture are read without null checks, so both must be set
            // before Apply.
            AppSettings.Instance.Theme = this.SelectedTheme.Theme;
            LocalizationProvider.Instance.UICulture = this.SelectedCulture;

            if (this.selectedBranch != null && this.selectedBranch.Branch != AppSettings.Instance.UpdateServiceBranch)
            {
                // The application folder is the directory of the entry assembly, which the
                // application updater task works on.
                DirectoryInfo applicationFolder = new DirectoryInfo(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));
                UpdateService updateService = new UpdateService(AppSettings.Instance.UpdateServiceUri);

                // The latest application version on the selected branch is fetched once and reused
                // for every plugin version lookup below.
                var latest = ViewNEW.AutoUpdate.Updater.LatestVersion(updateService, this.selectedBranch.Branch);
                var tasks = new List<IUpdaterTask>()
                        {
                            new ApplicationUpdaterTask(applicationFolder, updateService, latest, this.selectedBranch.Branch)
                        };
                //And add tasks for plugins:
                foreach (var plugin in PluginManager.Instance.Plugins)
                {
                    var ass = plugin.GetType().Assembly;
                    var metadata = PluginMetaData.FromPlugin(plugin, ass);
                    // Plugins whose metadata has no update name get no task and are left as they
                    // are.
                    if (metadata.UpdateName != null)
                    {
                        var pluginFolder = new DirectoryInfo(Path.GetDirectoryName(ass.Location));
                        try
                        {
                            var version = ViewNEW.AutoUpdate.Updater.PluginLatestVersion(metadata.UpdateName, updateService, latest, this.selectedBranch.Branch);
                            tasks.Add(new PluginUpdaterTask(pluginFolder, updateService, metadata.UpdateName, metadata.Name, version, this.selectedBranch.Branch));
                        }
                        catch (AggregateException ae)
                        {
                            // A NotFound status from the update server disables the plugin via
                            // DisabledPlugins. Other AggregateExceptions are also caught here, but
                            // they only leave the plugin without a task. Exceptions of any other
                            // type propagate.
                            if (ae.InnerException is UpdateException ue && ue.StatusCode == System.Net.HttpStatusCode.NotFound)
                            {
                                AppSettings.Instance.DisabledPlugins.Add(new FileInfo(ass.Location));
                            }
                        }
                    }
                }

                // The new branch is stored before the update starts, so WarnSettingsInvalid and
                // ConformApply no longer see a pending change.
                AppSettings.Instance.UpdateServiceBranch = this.SelectedBranch.Branch;
                ViewNEW.AutoUpdate.Updater.Update(tasks, this.ServiceProvider);
            }

            // Apply returns false on every path.
            return false;
        }
    }
}
