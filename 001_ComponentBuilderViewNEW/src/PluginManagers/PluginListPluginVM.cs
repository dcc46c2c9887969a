/*
 * A view model for one loaded plugin in the plugin manager list. It reads name, author, version,
 * icon and links from the plugin's metadata, and at construction asks the update server for the
 * newest version, which sets CanUpdate, PluginNotFound or the parent's IsServerUnreachable flag.
 * Its update and remove commands build lists of updater tasks (the plugin itself, plus installing,
 * upgrading, downgrading or removing dependency plugins) and pass them to Updater.Update. Enabling
 * or disabling edits the shared AppSettings.DisabledPlugins collection and calls
 * Updater.RestartApplication, while a handler on that collection re-raises IsEnabled.
 */
using ComponentBuilder.Settings;
using ComponentBuilder.Util;
using ComponentBuilder.ViewNEW.AutoUpdate;
using ComponentBuilder.ViewNEW.PluginManagers.VersionDialog;
using SIMULTAN;
using SIMULTAN.AutoUpdate.Client;
using SIMULTAN.Plugins;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Policy;
using System.Windows;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.PluginManagers
{
    /// <summary>
    /// Plugins listed in AppSettings.InstalledPlugins are grouped as installed; every other loaded
    /// plugin is grouped as a dependency.
    /// </summary>
    public class PluginListPluginVM : BasePluginListVM
    {
        public Assembly PluginAssembly { get; }
        public ISimPlugin PluginInstance { get; }
        public String Name { get; }
        public String Description { get; }

        public override String Author { get; }

        public override String VersionText => Version.ToString(3);
        public Version Version { get; }
        public String UpdateVersionText { get; }
        public String Icon { get; }

        /// <summary>
        /// True only when the update server answered NotFound for this plugin's update name during
        /// construction.
        /// </summary>
        public Boolean PluginNotFound { get; }

        /// <summary>
        /// Stays null when the metadata has no update name, and then the version dialog command
        /// does nothing.
        /// </summary>
        private String pluginUpdateName;
        private PluginMetaData pluginMetaData;

        /// <summary>
        /// Computed on every read by comparing each disabled file's full path with the assembly
        /// location; DisabledPlugins_CollectionChanged raises the change notification.
        /// </summary>
        public Boolean IsEnabled => !AppSettings.Instance.DisabledPlugins.Any(x => x.FullName == PluginAssembly.Location);

        public override List<PluginLinkVM> Links { get; }

        private PluginListGroupType groupingType;
        public override PluginListGroupType GroupingType => groupingType;

        public override String SortingText => Name;

        /// <summary>
        /// Limited to directly installed plugins, so dependency plugins are left out of an
        /// update-all run and are brought along by their parents instead.
        /// </summary>
        public override Boolean CanUpdateAll => CanUpdate && AppSettings.Instance.InstalledPlugins.Contains(pluginMetaData.UpdateName);
        public ICommand UpdateCommand { get; }
        public ICommand UpdateToVersionCommand { get; }
        public ICommand EnableDisableCommand { get; }
        public ICommand RemoveCommand { get; }

        public PluginListPluginVM(Assembly assembly, ISimPlugin instance, UpdateService updateService, PluginManagerVM parentVM, IServicesProvider serviceProvider) : base(parentVM, serviceProvider)
        {
            if (assembly == null) throw new ArgumentNullException(nameof(assembly));
            if (instance == null) throw new ArgumentNullException(nameof(instance));

            this.PluginAssembly = assembly;
            this.PluginInstance = instance;

            this.pluginMetaData = PluginMetaData.FromPlugin(this.PluginInstance, this.PluginAssembly);
            if (AppSettings.Instance.InstalledPlugins.Contains(pluginMetaData.UpdateName))
            {
                this.groupingType = PluginListGroupType.InstalledPlugin;
            }
            else
            {
                this.groupingType = PluginListGroupType.DependencyPlugin;
            }


            this.Name = this.pluginMetaData.Name;
            this.Description = this.pluginMetaData.Description;
            this.Author = this.pluginMetaData.Author;
            this.Version = this.pluginMetaData.Version;

            if (this.pluginMetaData.ImageKey != null)
            {
                this.Icon = this.pluginMetaData.ImageKey;
            }

            // Without an update name the server is never queried, and CanUpdate keeps its base
            // value.
            if (this.pluginMetaData.UpdateName != null)
            {
                try
                {
                    this.pluginUpdateName = this.pluginMetaData.UpdateName;
                    var latestVersion = Updater.PluginLatestVersion(this.pluginUpdateName, updateService);

                    // For example, installed 1.2.0 and latest 1.3.0 give CanUpdate true and an
                    // update text built from "1.3.0", because ToString(3) keeps three components.
                    this.CanUpdate = this.pluginMetaData.Version < latestVersion;
                    if (this.CanUpdate)
                    {
                        this.UpdateVersionText = String.Format(Lang.CM_UPDATE_UPDATEVERSION, latestVersion.ToString(3));
                    }
                    else
                    {
                        this.UpdateVersionText = String.Empty;
                    }
                }
                catch (AggregateException ex)
                {
                    // Server errors come wrapped in an AggregateException; an inner NotFound
                    // UpdateException only means the server does not know this plugin, while any
                    // other inner error marks the server as unreachable.
                    Boolean handled = false;
                    if (ex.InnerException is UpdateException updateEx
                        && updateEx.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        this.CanUpdate = false;
                        this.PluginNotFound = true;

                        handled = true;
                    }

                    if (!handled)
                    {
                        this.CanUpdate = false;
                        parentVM.IsServerUnreachable = true;
                    }
                }
                catch (Exception)
                {
                    // Every other failure of the version query is treated as the server being
                    // unreachable.
                    this.CanUpdate = false;
                    parentVM.IsServerUnreachable = true;
                }
            }

            // Each metadata link is a pair of two values, passed in order to PluginLinkVM.
            this.Links = pluginMetaData.Links.Select(x => new PluginLinkVM(x.Item1, x.Item2)).ToList();

            UpdateCommand = new LCommand(x => OnUpdateCommand(), x => CanUpdate);
            // Choosing a specific version needs the server, so this command is disabled once any
            // plugin has found the server unreachable.
            UpdateToVersionCommand = new LCommand(x => OnUpdateToVersionCommand(), x => !parentVM.IsServerUnreachable);
            EnableDisableCommand = new LCommand(x => OnEnableDisableCommand());
            RemoveCommand = new LCommand(x => OnRemoveCommand());

            // Keeps the IsEnabled binding current when any plugin row adds or removes a disabled
            // entry.
            AppSettings.Instance.DisabledPlugins.CollectionChanged += DisabledPlugins_CollectionChanged;
        }

        private void OnUpdateCommand()
        {
            // Checks again because Execute can be called without first asking CanExecute.
            if (CanUpdate)
            {
                Update();
            }
        }

        private void OnUpdateToVersionCommand()
        {
            if (pluginUpdateName != null)
            {
                var vm = new SelectPluginVersionDialogVM(this.pluginMetaData);

                var dlg = new SelectVersionDialog(vm)
                {
                    Owner = ParentVM.Window
                };

                if (dlg.ShowWindowDialog() == true)
                {
                    var selectedVersion = vm.SelectedVersion.Version;
                    // Picking the version already installed starts no update.
                    if (pluginMetaData.Version != selectedVersion)
                    {
                        try
                        {
                            Update(selectedVersion);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null targetVersion means the latest version compatible with the running application;
        /// GetUpdateTask fills it in by ref, so dependencies are resolved for the version actually
        /// being installed.
        /// </summary>
        private void Update(Version targetVersion = null)
        {
            try
            {
                var updateService = new UpdateService(AppSettings.Instance.UpdateServiceUri);

                var updateTasks = new List<IUpdaterTask>
                {
                    this.GetUpdateTask(Assembly.GetEntryAssembly().GetName().Version, ref targetVersion, updateService),
                };

                Dictionary<String, Version> dependencies = new Dictionary<string, Version>();
                // Fills the dictionary with update name to required version for every dependency
                // of the target version.
                Updater.FindDependencies(this.pluginMetaData.UpdateName, targetVersion, updateService, dependencies);

                // Metadata of every loaded plugin, used to decide whether each dependency must be
                // installed, upgraded or downgraded.
                var installedPlugins = PluginManager.Instance.Plugins.Select(x => PluginMetaData.FromPlugin(x, x.GetType().Assembly)).ToList();
                var localPluginWithDependencies = AppSettings.Instance.InstalledPlugins.ToList();

                // This plugin is taken out so that requiredByOtherInstalledPlugins only reflects
                // the needs of the other installed plugins.
                localPluginWithDependencies.Remove(this.pluginMetaData.UpdateName);
                var requiredByOtherInstalledPlugins = ComponentBuilderPluginManager.GetDependencies(localPluginWithDependencies);
                foreach (var dep in dependencies)
                {
                    var installedMd = installedPlugins.FirstOrDefault(x => x.UpdateName == dep.Key);

                    var pluginDir = new DirectoryInfo(Path.Combine(PluginManager.DefaultPluginDirectory.FullName, dep.Key));

                    // A dependency that is not loaded yet is installed from the server at the
                    // version it is required at into its own folder under the default plugin directory.
                    if (installedMd == null)
                    {
                        // Inserting at index 0 puts every dependency task before this plugin's own
                        // task; with dependencies A then B the list becomes [B, A, plugin].
                        updateTasks.Insert(0, new InstallFromServerTask(dep.Key, AppSettings.Instance.UpdateServiceBranch, dep.Value, pluginDir, updateService));
                    }
                    else if (installedMd.Version < dep.Value)
                    {
                        // An older loaded dependency is upgraded to exactly the required version.
                        updateTasks.Insert(0, new PluginUpdaterTask(pluginDir, updateService, installedMd.UpdateName, installedMd.Name, dep.Value));
                    }
                    else if (installedMd.Version != dep.Value && !requiredByOtherInstalledPlugins.ContainsKey(dep.Key) && !localPluginWithDependencies.Contains(dep.Key))
                    {
                        // downgrade shall only be done if this plugin is the only one that needs this dependency AND if it is not installed 
                        updateTasks.Insert(0, new PluginUpdaterTask(pluginDir, updateService, installedMd.UpdateName, installedMd.Name, dep.Value));
                    }
                }

                // Every failure while building or running the tasks ends up in ShowUpdateFailed on
                // the parent.
                Updater.Update(updateTasks, this.ServiceProvider);
            }
            catch (Exception e)
            {
                this.ParentVM.ShowUpdateFailed(e);
            }
        }

        private void OnEnableDisableCommand()
        {
            if (this.IsEnabled)
            {
                // The disabled list stores the assembly file; removing that entry again is what
                // re-enables the plugin.
                AppSettings.Instance.DisabledPlugins.Add(new FileInfo(this.PluginAssembly.Location));
            }
            else
            {
                AppSettings.Instance.DisabledPlugins.Remove(AppSettings.Instance.DisabledPlugins.FirstOrDefault(x => x.FullName == this.PluginAssembly.Location));
            }

            // The changed disabled list is only acted on through the restart.
            Updater.RestartApplication(this.ServiceProvider, false);
        }

        private void OnRemoveCommand()
        {
            // Dependents are searched among the installed plugins without this one, so the plugin
            // does not count as depending on itself.
            var updatedInstalledPlugins = AppSettings.Instance.InstalledPlugins.ToList();
            updatedInstalledPlugins.Remove(this.pluginMetaData.UpdateName);

            var dependingPlugins = ComponentBuilderPluginManager.GetDependingPlugins(pluginUpdateName, updatedInstalledPlugins);

            MessageBoxResult result = MessageBoxResult.No;
            // When other plugins still depend on this one, the question names each of them, one
            // per line, before asking to remove it.
            if (dependingPlugins.Any())
            {
                var dependingPluginsText = String.Join(Environment.NewLine, dependingPlugins.Keys);
                result = this.ServiceProvider.GetService<IMessageService>().ShowMessage(
                    String.Format(Lang.CM_PLUGIN_ASK_REMOVESTILLNEEDED, this.Name, dependingPluginsText),
                    MessageBoxButton.YesNo, MessageBoxResult.No, Lang.CM_PLUGIN_ASK_REMOVE_TITLE, MessageType.Question, owner: ParentVM.Window);
            }
            else
            {
                result = this.ServiceProvider.GetService<IMessageService>().ShowMessage(
                   String.Format(Lang.CM_PLUGIN_ASK_REMOVE, this.Name),
                   MessageBoxButton.YesNo, MessageBoxResult.No, Lang.CM_PLUGIN_ASK_REMOVE_TITLE, MessageType.Question, owner: ParentVM.Window);
            }

            if (result == MessageBoxResult.Yes)
            {
                List<(PluginMetaData, Assembly)> installedPlugins = PluginManager.Instance.Plugins.Select(x => (PluginMetaData.FromPlugin(x, x.GetType().Assembly), x.GetType().Assembly)).ToList();

                // Dependencies still needed by the remaining installed plugins are collected here,
                // so they are kept.
                var requiredByOtherInstalledPlugins = ComponentBuilderPluginManager.GetDependencies(updatedInstalledPlugins);

                var removeTasks = new List<IUpdaterTask>
                {
                    new PluginRemoveTask(ComponentBuilderPluginManager.FindPluginRootFromAssembly(this.PluginAssembly), this.pluginMetaData.Name, this.pluginMetaData.UpdateName, this.PluginAssembly),
                };

                // Besides the plugin itself, every loaded plugin that is neither directly
                // installed nor needed by a remaining installed plugin is removed as an orphaned
                // dependency; for example, a library used only by this plugin gets its own remove
                // task.
                foreach (var (md, ass) in installedPlugins)
                {
                    if (md.UpdateName != this.pluginMetaData.UpdateName && !requiredByOtherInstalledPlugins.ContainsKey(md.UpdateName) && !updatedInstalledPlugins.Contains(md.UpdateName))
                    {
                        removeTasks.Add(new PluginRemoveTask(ComponentBuilderPluginManager.FindPluginRootFromAssembly(ass), md.Name, md.UpdateName, ass));
                    }
                }

                // Remove tasks are only built and run after the user answers Yes.
                Updater.Update(removeTasks, this.ServiceProvider);
            }
        }

        /// <summary>
        /// Gets an update task
        /// </summary>
        /// <param name="applicationVersion">The version string of the application (will be used to find compatible plugin versions)</param>
        /// <param name="pluginTargetVersion">The version of the plugin. If <c>null</c>, the latest version will be searched and set as out.</param>
        /// <param name="updateService">The <see cref="UpdateService"/> used for interaction with the server</param>
        /// <returns>An update task which will update this plugin, or <c>null</c> if it could not be created</returns>
        public IUpdaterTask GetUpdateTask(Version applicationVersion, ref Version pluginTargetVersion, UpdateService updateService)
        {
            try
            {
                // Writing the looked-up version back through the ref parameter lets the caller use
                // the same version for resolving dependencies.
                if (pluginTargetVersion == null)
                {
                    pluginTargetVersion = Updater.PluginLatestVersion(this.pluginUpdateName, updateService, applicationVersion);
                }

                return new PluginUpdaterTask(
                    ComponentBuilderPluginManager.FindPluginRootFromAssembly(PluginAssembly),
                    updateService,
                    pluginUpdateName,
                    Name,
                    pluginTargetVersion);
            }
            catch (Exception)
            {
                // Any failure, including a failed version lookup, gives null instead of an
                // exception.
                return null;
            }
        }

        private void DisabledPlugins_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The collection does not tell which plugin changed, so every subscribed row re-raises
            // IsEnabled and recomputes it.
            this.NotifyPropertyChanged("IsEnabled");
        }
    }
}
