/*
 * Backs the plugin manager window: it lists the application and every loaded plugin as list VMs,
 * grouped and sorted for display, and runs updates and installs through Updater. The constructor
 * builds one PluginListApplicationVM plus one PluginListPluginVM per entry in
 * PluginManager.Instance.Plugins, then subscribes to that collection, so later additions and
 * removals are mirrored until Dispose unsubscribes. Update-all collects an application task first,
 * then plugin tasks built against the resulting application version. The install page either
 * unpacks a local archive or resolves a server plugin's dependencies, asks the user to confirm,
 * and queues install, update and root tasks in one Updater run.
 */
using ComponentBuilder.Settings;
using ComponentBuilder.ViewNEW.AutoUpdate;
using ComponentBuilder.ViewNEW.PluginManagers.DependencyDialog;
using ComponentBuilder.ViewNEW.PluginManagers.VersionDialog;
using SIMULTAN;
using SIMULTAN.AutoUpdate.Client;
using SIMULTAN.Exceptions;
using SIMULTAN.Plugins;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.Windows;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.PluginManagers
{
    /// <summary>
    /// View Model for Plugin management
    /// </summary>
    public class PluginManagerVM : ServiceProviderVM
    {
        /// <summary>
        /// The available plugins
        /// </summary>
        public ObservableCollection<BasePluginListVM> Plugins { get; }
        /// <summary>
        /// ICollection View over <see cref="Plugins"/>
        /// </summary>
        public ICollectionView PluginsView { get; }

        /// <summary>
        /// Indicates whether the update service is unreachable
        /// </summary>
        public bool IsServerUnreachable { get; set; }

        /// <summary>
        /// Command to update all available plugins
        /// </summary>
        public ICommand UpdateAllCommand { get; }

        /// <summary>
        /// Kept apart from Plugins so OnUpdateAll can build the application task first and learn
        /// the version it produces.
        /// </summary>
        private PluginListApplicationVM applicationVM;

        /// <summary>
        /// Reference to the enclosing window
        /// </summary>
        public Window Window { get; set; }

        /// <summary>
        /// Creates a new instance of this class
        /// </summary>
        /// <param name="serviceProvider"></param>
        public PluginManagerVM(SIMULTAN.Utils.IServicesProvider serviceProvider) : base(serviceProvider)
        {
            // One UpdateService, pointed at the configured URI, is shared by the application VM
            // and every plugin VM created in this constructor.
            var updateservice = new UpdateService(AppSettings.Instance.UpdateServiceUri);

            this.applicationVM = new PluginListApplicationVM(updateservice, this, serviceProvider);
            // The application entry is added first; plugin VMs follow it.
            this.Plugins = new ObservableCollection<BasePluginListVM>()
            {
                this.applicationVM
            };
            foreach (var plugin in PluginManager.Instance.Plugins)
            {
                // Each plugin VM receives the assembly that defines the plugin's runtime type,
                // alongside the instance itself.
                var pluginvm = new PluginListPluginVM(plugin.GetType().Assembly, plugin, updateservice, this, serviceProvider);
                this.Plugins.Add(pluginvm);
            }

            // For an ObservableCollection, WPF's default view is a ListCollectionView, which
            // supports grouping; anything else asking for the default view of Plugins gets this
            // same instance.
            var view = CollectionViewSource.GetDefaultView(this.Plugins) as ListCollectionView;

            view.GroupDescriptions.Add(new PropertyGroupDescription(nameof(BasePluginListVM.GroupingType)));

            // Sorting first by GroupingType keeps the groups in ascending order; SortingText then
            // orders entries within a group.
            view.SortDescriptions.Add(new SortDescription(nameof(BasePluginListVM.GroupingType), ListSortDirection.Ascending));
            view.SortDescriptions.Add(new SortDescription(nameof(BasePluginListVM.SortingText), ListSortDirection.Ascending));

            this.PluginsView = view;

            // Only UpdateAll has a CanExecute; the install commands can always run and check their
            // input themselves.
            this.UpdateAllCommand = new LCommand((x) => this.OnUpdateAll(), (x) => this.OnUpdateAll_CanExecute());
            this.InstallFromServerCommand = new LCommand((x) => this.OnInstallFromServerCommand());
            this.InstallZipCommand = new LCommand((x) => this.OnInstallZipCommand());
            this.BrowseZipCommand = new LCommand((x) => this.OnBrowseZipCommand());

            // Subscribed after the initial loop so existing plugins are not added twice; Dispose
            // removes this handler again.
            PluginManager.Instance.Plugins.CollectionChanged += this.Plugins_CollectionChanged;
        }

        private bool OnUpdateAll_CanExecute()
        {
            // True when any entry, including the application VM, reports CanUpdateAll.
            return this.Plugins.Any(x => x.CanUpdateAll);
        }

        private void OnUpdateAll()
        {
            try
            {
                // A fresh UpdateService is created for each run instead of reusing the
                // constructor's.
                var updateservice = new UpdateService(AppSettings.Instance.UpdateServiceUri);

                Version appVersionAfterUpdate = null;
                var tasks = new List<IUpdaterTask>();

                // The application task is added first, and the ref argument receives the
                // application version that this update will yield.
                if (this.applicationVM.CanUpdateAll)
                {
                    tasks.Add(this.applicationVM.GetUpdateTask(ref appVersionAfterUpdate, updateservice));
                }
                else
                {
                    // When the application is not updated, plugin tasks are matched against the
                    // running entry assembly's version instead.
                    appVersionAfterUpdate = Assembly.GetEntryAssembly().GetName().Version;
                }

                // The type test in Where lets the foreach cast to PluginListPluginVM without
                // failing on the application VM, which can also report CanUpdateAll.
                foreach (PluginListPluginVM plugin in this.Plugins.Where(x => x.CanUpdateAll && x is PluginListPluginVM))
                {
                    Version pluginVersionAfterUpdate = null;

                    // Each plugin task is built against appVersionAfterUpdate; a null result means
                    // no task for that plugin and is skipped.
                    var task = plugin.GetUpdateTask(appVersionAfterUpdate, ref pluginVersionAfterUpdate, updateservice);
                    if (task != null) tasks.Add(task);
                }

                // Updater is started only when at least one task was produced.
                if (tasks.Count > 0)
                {
                    Updater.Update(tasks, this.ServiceProvider);
                }
            }
            catch (Exception ex)
            {
                // Any exception from building tasks or from Updater.Update is reported here
                // instead of escaping the command.
                ShowUpdateFailed(ex);
            }
        }

        /// <summary>
        /// Tells the user that an update failed
        /// </summary>
        /// <param name="ex">The exception the update failed with</param>
        internal void ShowUpdateFailed(Exception ex)
        {
            // The exception is written to a file first so the message can carry both ex.Message
            // and that file's full path as the two format arguments.
            var file = ExceptionToFileWriter.Write(ex);
            this.ServiceProvider.GetService<IMessageService>().ShowMessage(String.Format(Lang.CM_UPDATE_FAILED, ex.Message, file.FullName),
                                                                           Lang.CM_UPDATE_FAILED_TITLE,
                                                                           MessageType.Error,
                                                                           this.Window);
        }
        
        protected override void Dispose(bool disposing)
        {
            // Guarding on IsDisposed keeps repeated calls from disposing the child VMs twice;
            // base.Dispose still runs each time.
            if (!this.IsDisposed)
            {
                // PluginManager.Instance outlives this VM, so without unsubscribing its event
                // would keep this object alive and keep adding VMs after disposal.
                PluginManager.Instance.Plugins.CollectionChanged -= this.Plugins_CollectionChanged;

                // Every list VM, the application VM included, is disposed with the manager.
                this.Plugins.ForEach(x => x.Dispose());
            }

            base.Dispose(disposing);
        }

        #region INSTALL SECTION

        /// <summary>
        /// The page which is currently active
        /// </summary>
        public enum PageEnum
        {
            /// <summary>
            /// The list of installed plugins
            /// </summary>
            PluginList,
            /// <summary>
            /// Install new plugins
            /// </summary>
            Install
        }

        /// <summary>
        /// The window opens on the plugin list.
        /// </summary>
        private PageEnum page = PageEnum.PluginList;

        /// <summary>
        /// The page which is currently active
        /// </summary>
        public PageEnum Page
        {
            get { return this.page; }
            // All three page properties are raised on every set, even when the value is unchanged,
            // so bindings to either boolean stay in step with Page.
            set
            {
                this.page = value;
                NotifyPropertyChanged(nameof(Page));
                NotifyPropertyChanged(nameof(this.IsListPage));
                NotifyPropertyChanged(nameof(this.IsInstallPage));
            }
        }

        /// <summary>
        /// True if the current page is <see cref="PluginManagerVM.PageEnum.PluginList"/>, otherwise false
        /// </summary>
        public bool IsListPage
        {
            get => this.Page == PageEnum.PluginList;
            // Setting false is ignored, so a binding that clears this flag does not change the
            // page; only setting the other flag to true switches away.
            set { if (value) this.Page = PageEnum.PluginList; }
        }
        /// <summary>
        /// True if the active page equals <see cref="PluginManagerVM.PageEnum.Install"/>, otherwise false
        /// </summary>
        public bool IsInstallPage
        {
            get => this.Page == PageEnum.Install;
            // As with IsListPage, setting false has no effect.
            set { if (value) this.Page = PageEnum.Install; }
        }

        /// <summary>
        /// Starts empty; OnInstallFromServerCommand does nothing while it is null or empty.
        /// </summary>
        private string installPluginName = "";
        /// <summary>
        /// The short name/path of the plugin to install from the server
        /// </summary>
        public string InstallPluginName
        {
            get { return this.installPluginName; }
            set { this.installPluginName = value; NotifyPropertyChanged(nameof(InstallPluginName)); }
        }

        /// <summary>
        /// Starts empty; filled by typing or by OnBrowseZipCommand.
        /// </summary>
        private string installPath = "";
        /// <summary>
        /// The path to the local zip archive
        /// </summary>
        public string InstallPath
        {
            get { return this.installPath; }
            set { this.installPath = value; NotifyPropertyChanged(nameof(InstallPath)); }
        }

        /// <summary>
        /// Command to install a plugin from the update server
        /// </summary>
        public ICommand InstallFromServerCommand { get; }
        /// <summary>
        /// Command to install a plugin from the <see cref="InstallPath"/>
        /// </summary>
        public ICommand InstallZipCommand { get; }
        /// <summary>
        /// Command to open a file selection dialog for <see cref="InstallPath"/>
        /// </summary>
        public ICommand BrowseZipCommand { get; }

        private void OnInstallZipCommand()
        {
            try
            {
                // The FileInfo constructor rejects some malformed paths with
                // NotSupportedException, which the first catch turns into the wrong-path message.
                FileInfo archive = new FileInfo(this.InstallPath);

                // An existing archive is installed by a single InstallFromZipTask into the default
                // plugin directory; a missing file gets the same wrong-path message as a malformed
                // path.
                if (archive.Exists)
                    Updater.Update(new List<IUpdaterTask>() { new InstallFromZipTask(archive, PluginManager.DefaultPluginDirectory) }, this.ServiceProvider);
                else
                    this.ServiceProvider.GetService<IMessageService>().ShowMessage(Lang.CM_PLUGIN_INSTALL_WRONGPATH,
                                                                                   Lang.CM_PLUGIN_INSTALL_FAILED_TITLE,
                                                                                   MessageType.Error,
                                                                                   this.Window);
            }
            catch (NotSupportedException)
            {
                this.ServiceProvider.GetService<IMessageService>().ShowMessage(Lang.CM_PLUGIN_INSTALL_WRONGPATH,
                                                                               Lang.CM_PLUGIN_INSTALL_FAILED_TITLE,
                                                                               MessageType.Error,
                                                                               this.Window);
            }
            catch (Exception ex)
            {
                // Other failures, including those raised inside Updater.Update, are written to a
                // file whose path appears in the message.
                var file = ExceptionToFileWriter.Write(ex);
                this.ServiceProvider.GetService<IMessageService>().ShowMessage(String.Format(Lang.CM_PLUGIN_INSTALL_UNKNOWNERROR, ex.Message, file.FullName),
                                                                               Lang.CM_PLUGIN_INSTALL_FAILED_TITLE,
                                                                               MessageType.Error,
                                                                               this.Window);
            }
        }

        private void OnInstallFromServerCommand()
        {
            // An empty name is ignored without any message.
            if (!String.IsNullOrEmpty(this.InstallPluginName))
            {
                try
                {
                    //Get the already installed plugins
                    var installed_plugins = PluginManager.Instance.Plugins.Select(x => PluginMetaData.FromPlugin(x, x.GetType().Assembly)).ToList();
                    //Check if this plugin is already installed
                    if (installed_plugins.Any(x => x.UpdateName == this.InstallPluginName))
                    {
                        // A plugin whose UpdateName matches a loaded plugin is refused before any
                        // server call is made.
                        this.ServiceProvider.GetService<IMessageService>().ShowMessage(String.Format(Lang.CM_PLUGIN_ALREADYINSTALLED, this.InstallPluginName),
                                                                                       Lang.CM_PLUGIN_INSTALL_FAILED_TITLE,
                                                                                       MessageType.Error,
                                                                                       this.Window);
                        return;
                    }

                    // The server is contacted only after the local duplicate check passes.
                    var updateservice = new UpdateService(AppSettings.Instance.UpdateServiceUri);

                    //Get the latest version for the selected plugin
                    var newest_version = Updater.PluginLatestVersion(this.InstallPluginName, updateservice);
                    //Resolve the dependencies and get the required versions
                    Dictionary<string, Version> dependencies = new Dictionary<string, Version>();
                    // FindDependencies fills the dictionary with update names mapped to required
                    // versions; the field and the property hold the same name here.
                    Updater.FindDependencies(this.installPluginName, newest_version, updateservice, dependencies);

                    //Check which dependencies are not installed yet                
                    Dictionary<string, Version> toInstall = new Dictionary<string, Version>();
                    //Check which dependencies are installed but have the wrong version
                    Dictionary<string, (Version oldVersion, Version newVersion, PluginMetaData plugin)> toUpdate = new Dictionary<string, (Version oldVersion, Version newVersion, PluginMetaData plugin)>();
                    // Each dependency lands in at most one dictionary. Example: required {A: 2.0,
                    // B: 1.5, C: 1.0} with A 1.0 and C 3.0 installed gives toUpdate A (1.0 to 2.0)
                    // and toInstall B, while C is left alone because 3.0 is above 1.0.
                    foreach (var dep in dependencies)
                    {
                        var installed_dep = installed_plugins.FirstOrDefault(x => x.UpdateName == dep.Key);
                        if (installed_dep != null)
                        {
                            // The test includes equality, so an installed version equal to the
                            // required one is also queued as an update.
                            if (installed_dep.Version <= dep.Value)
                                toUpdate.Add(dep.Key, (installed_dep.Version, dep.Value, installed_dep));
                        }
                        else
                        {
                            toInstall.Add(dep.Key, dep.Value);
                        }
                    }

                    // With nothing to install or update, no dialog is shown and the install goes
                    // ahead directly.
                    bool doInstall = true;

                    //Ask to install dependencies and to update dependencies
                    if (toUpdate.Any() || toInstall.Any())
                    {
                        var selectVM = new InstallDependencyDialogVM(toInstall.Select(x => new PluginInstallVM(x.Key, x.Value)).ToList(),
                                                                     toUpdate.Select(x => new PluginUpdateVM(x.Key, x.Value.oldVersion, x.Value.newVersion)).ToList());
                        var dlg = new InstallDependencyDialog(selectVM);
                        dlg.Owner = this.Window;
                        // A null dialog result counts as a refusal and cancels the whole install,
                        // including the requested plugin.
                        doInstall = dlg.ShowWindowDialog() ?? false;
                    }

                    //Do the install
                    if (doInstall)
                    {
                        //Create the update tasks
                        List<IUpdaterTask> tasks = new List<IUpdaterTask>();
                        //Install new dependencies
                        foreach (var install in toInstall)
                        {
                            // Each plugin gets its own folder under the default plugin directory,
                            // named after its update name.
                            DirectoryInfo plugin_dir = new DirectoryInfo(Path.Combine(PluginManager.DefaultPluginDirectory.FullName, install.Key));
                            tasks.Add(new InstallFromServerTask(install.Key, AppSettings.Instance.UpdateServiceBranch, install.Value, plugin_dir, updateservice));
                        }
                        //Update existing dependencies with wrong versions
                        foreach (var update in toUpdate)
                        {
                            DirectoryInfo plugin_dir = new DirectoryInfo(Path.Combine(PluginManager.DefaultPluginDirectory.FullName, update.Key));
                            // Updates reuse the installed plugin's UpdateName and Name, with the
                            // required version as the target.
                            tasks.Add(new PluginUpdaterTask(plugin_dir, updateservice, update.Value.plugin.UpdateName, update.Value.plugin.Name, update.Value.newVersion));
                        }
                        //Install the selected plugin
                        DirectoryInfo requested_plugin_dir = new DirectoryInfo(Path.Combine(PluginManager.DefaultPluginDirectory.FullName, this.InstallPluginName));
                        // The requested plugin is queued after its dependencies at the newest
                        // version found, followed by AddRootPluginTask with its name; all tasks
                        // run in one Updater call.
                        tasks.Add(new InstallFromServerTask(this.InstallPluginName, AppSettings.Instance.UpdateServiceBranch, newest_version, requested_plugin_dir, updateservice));
                        tasks.Add(new AddRootPluginTask(this.InstallPluginName));

                        //Do the install
                        AutoUpdate.Updater.Update(tasks, this.ServiceProvider);
                    }
                }
                catch (AggregateException aggEx)
                {
                    // AggregateException.InnerException returns only the first inner exception, so
                    // a 404 is recognised only when it comes first; it produces a not-found
                    // message without writing a log file.
                    UpdateException uex = aggEx.InnerException as UpdateException;
                    if (uex != null && uex.StatusCode == HttpStatusCode.NotFound)
                        this.ServiceProvider.GetService<IMessageService>().ShowMessage(String.Format(Lang.CM_PLUGIN_INSTALL_NOTFOUND, this.InstallPluginName), Lang.CM_PLUGIN_INSTALL_FAILED_TITLE, MessageType.Error, this.Window);
                    else
                    {
                        // Any other aggregate failure is logged to a file, as in the general case
                        // below.
                        var file = ExceptionToFileWriter.Write(aggEx);
                        this.ServiceProvider.GetService<IMessageService>().ShowMessage(String.Format(Lang.CM_PLUGIN_INSTALL_UNKNOWNERROR, aggEx.Message, file.FullName), Lang.CM_PLUGIN_INSTALL_FAILED_TITLE, MessageType.Error, this.Window);
                    }
                }
                catch (Exception ex)
                {
                    var file = ExceptionToFileWriter.Write(ex);
                    this.ServiceProvider.GetService<IMessageService>().ShowMessage(String.Format(Lang.CM_PLUGIN_INSTALL_UNKNOWNERROR, ex.Message, file.FullName), Lang.CM_PLUGIN_INSTALL_FAILED_TITLE, MessageType.Error, this.Window);
                }
            }
        }

        private void OnBrowseZipCommand()
        {
            // The filter lists .simplugin archives first, then the all-files entry from Lang; a
            // null result leaves InstallPath unchanged.
            var file = this.ServiceProvider.GetService<IOpenFileService>().OpenFile("Select Plugin Archive", $"Simultan Plugin (*.simplugin)|*.simplugin|{Lang.SIM_FILTER_ALL_FILES}");
            if (file != null) this.InstallPath = file.FullName;
        }

        private void Plugins_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Keeps Plugins in step with PluginManager.Instance.Plugins after construction.
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    // One UpdateService is shared by all the VMs created for this event.
                    UpdateService updateService = new UpdateService(AppSettings.Instance.UpdateServiceUri);
                    foreach (var item in e.NewItems)
                    {
                        // Items are cast to ISimPlugin; an item of any other type throws
                        // InvalidCastException.
                        var plugin = (ISimPlugin)item;
                        var pluginvm = new PluginListPluginVM(plugin.GetType().Assembly, plugin, updateService, this, this.ServiceProvider);
                        this.Plugins.Add(pluginvm);
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        // item has static type object, so == compares references: only the VM
                        // wrapping that exact plugin instance is removed, and the application VM
                        // never matches.
                        this.Plugins.RemoveFirst((x) => x is PluginListPluginVM p ? p.PluginInstance == item : false);
                    }
                    break;
                default:
                    // Replace, Move and Reset are not handled and raise NotSupportedException from
                    // inside the event handler.
                    throw new NotSupportedException("Operation not supported");
            }
        }

        #endregion INSTALL SECTION
    }
}
