/*
 * Starts the WPF desktop application. It reads command-line arguments for debug plugin folders and
 * a startup file, hooks exception events, loads the default and user settings, and merges the
 * theme dictionaries. It then builds the project data model and main view model and registers the
 * window, view model and UI services in one ServicesProvider. Plugins are initialized with that
 * provider. The main window is shown, with a terms dialog on version changes. Closing the main
 * window shuts the application down, and OnExit saves the settings.
 */
using ComponentBuilder.Settings;
using GeometryViewer.Service;
using GeometryViewer.Service;
using SIMULTAN;
using SIMULTAN.Data.Users;
using SIMULTAN.Exceptions;
using SIMULTAN.Plugins;
using SIMULTAN.Projects;
using SIMULTAN.UI.Localize;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Services.GenericWPFService;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using SIMULTAN.Utils.ElevationProvider;
using SitePlanner.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ComponentBuilder
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {

        /// <summary>
        /// Actions performed on startup of the application
        /// </summary>
        /// <param name="e"></param>
        protected override void OnStartup(StartupEventArgs e)
        {
            // The base call comes first, so the Startup event is raised before any of the setup
            // below runs.
            base.OnStartup(e);


            //Check if .NET 4.5 is installed
            CheckNETVersion();


            // Debug: Check for parameters - Program location, module directory and/or project file
            List<DirectoryInfo> pluginDirectoryDebug = new List<DirectoryInfo>();
            // Stays null when no file argument is given. If several non-flag arguments are passed,
            // the last one wins.
            string startupFile = null;
            // Index 0 of GetCommandLineArgs is the executable path, which is why the loop below
            // starts at 1.
            string[] commandLineArgs = Environment.GetCommandLineArgs();
            Assembly assembly = Assembly.GetEntryAssembly();


            if (commandLineArgs != null && commandLineArgs.Length > 1)
            {
                for (int i = 1; i < commandLineArgs.Length; i++)
                {
                    // The argument is lower-cased only for flag matching. A startup file path
                    // keeps its original casing because it is read again from commandLineArgs.
                    string arg = commandLineArgs[i].ToLower();

                    // "-plugindebug" takes the next argument as a plugin folder relative to the
                    // executable's folder. For example, "App.exe -plugindebug Plugins\Dbg" adds
                    // "<exe folder>\Plugins\Dbg".
                    if (arg == "-plugindebug")
                    {
                        // Advancing i consumes the folder argument so the loop does not treat it
                        // as the startup file. If the flag is the last argument, no folder is
                        // added.
                        i++;
                        if (commandLineArgs.Length > i)
                        {
                            try
                            {
                                // Path.Combine returns the second path unchanged when it is
                                // rooted, so an absolute folder argument is used as given.
                                DirectoryInfo dir = new DirectoryInfo(Path.Combine(Path.GetDirectoryName(assembly.Location), commandLineArgs[i]));
                                // These folders are added to PluginManager.PluginDirectories just
                                // before plugin initialization, so plugins in them are loaded as
                                // well.
                                pluginDirectoryDebug.Add(dir);
                            }
                            catch (Exception ex)
                            {
                                
                            }
                        }
                    }
                    else if (arg == "-noupdate")
                    {
                    }
                    else
                    {
                        // Any argument that is not a recognized flag lands here, including unknown
                        // flags.
                        startupFile = commandLineArgs[i];
                    }
                }                
            }

            // Both the Application-level and the Dispatcher-level unhandled exception events go to
            // the same handler.
            this.DispatcherUnhandledException += Dispatcher_UnhandledException;
            this.Dispatcher.UnhandledException += Dispatcher_UnhandledException;
            // Unobserved task exceptions are marked observed in the handler below.
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
            System.Windows.Forms.Application.ThreadException += Application_ThreadException;
            AppDomain.CurrentDomain.FirstChanceException += CurrentDomain_FirstChanceException;

            //Register the language resources
            LocalizationProvider.Instance.RegisterDictionary(new LocalizationAssembly("SIMULTAN.Lang", typeof(SIMULTAN.Lang).Assembly));


            // GetEntryAssembly returns null when no managed entry assembly exists. In that case
            // the default settings file next to the executable is skipped.
            if (Assembly.GetEntryAssembly() != null)
            {
                //Load default settings
                try
                {
                    // The defaults and, below, the user settings both load into the same
                    // AppSettings instance, default file first.
                    AppSettingsIO.Load(AppSettings.Instance, new FileInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "defaultsettings.xml")));
                }
                catch (Exception ex)
                {
                    // Exception handling during default settings load
                    FileInfo f = ExceptionToFileWriter.Write(ex, null);
                    // A failed default load is logged and reported, but startup continues with the
                    // user settings.
                    SIMULTAN.UI.Controls.Windows.DTMessageBox.Show(null, $"Failed to load default settings:\n{ex.Message}\n\nPlease send the exception log at\n\n {f.FullName}\n\n to your software distributor.", "SIMULTAN Error", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, true);
                }
            }

            //Load the user settings
            AppSettingsIO.Load(AppSettings.Instance);
            // An empty address keeps the elevation provider's own
            if (!string.IsNullOrEmpty(AppSettings.Instance.ElevationServiceUrlFormat))
                ViewNEW.Services.GeolandElevationProvider.API_URL_FORMAT = AppSettings.Instance.ElevationServiceUrlFormat;

            // Applies the localization provider's cultures to the UI thread, so formatting and
            // resource lookups on it follow the selected language.
            Thread.CurrentThread.CurrentCulture = LocalizationProvider.Instance.Culture;
            Thread.CurrentThread.CurrentUICulture = LocalizationProvider.Instance.UICulture;

            // Passes the executable's folder to the updater's cleanup before any window or plugin
            // is created.
            ViewNEW.AutoUpdate.Updater.Cleanup(new DirectoryInfo(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location)));


            //Load  .xaml stylesheets
            var myResourceDictionary = new CachedResourceDictionary()
            {
                Source = new Uri("pack://application:,,,/SIMULTAN.UI;Component/Stylesheets/DarkTheme.xaml", UriKind.RelativeOrAbsolute)
            };
            // In WPF, later merged dictionaries take precedence in resource lookups. The plugin
            // manager templates added next can therefore override keys from the dark theme.
            Current.Resources.MergedDictionaries.Add(myResourceDictionary);
            Current.Resources.MergedDictionaries.Add(new CachedResourceDictionary()
            {
                Source = new Uri("pack://application:,,,/ComponentBuilder;Component/ViewNEW/PluginManagers/PluginManagerTemplates.xaml", UriKind.RelativeOrAbsolute)
            });

            //Define services
            var serviceProvider = new ServicesProvider();

            //DataModel
            var project = new ExtendedProjectData(new WinUtils.WinSynchronizationContext(Dispatcher), new WinUtils.WinDispatcherTimerFactory());

            
            //VM
            var mainWindowVM = new ComponentBuilder.ViewNEW.MainWindowContent.MainWindowVM(project, serviceProvider)
            {
                StartupFile = startupFile
            };

            //Main window
            var mainWD = new ViewNEW.MainWindow(mainWindowVM);
            {
                // The window is registered under the Window type, which is how it is fetched again
                // further down.
                serviceProvider.AddService<Window>(mainWD);
                serviceProvider.AddService(mainWindowVM);                
                // The view model is also registered under the asset manager and property editor
                // service types, so consumers resolve these interfaces to the main view model.
                serviceProvider.AddService(mainWindowVM as IAssetManagerService);
                serviceProvider.AddService<IPropertyEditorService>(mainWindowVM.PropertyEditorVM);
            }


            // Dialog and file services are created here; several of them take the main window or
            // view model they act on.
            serviceProvider.AddService<IMessageService>(new MessageBoxMessageService(mainWD));
            serviceProvider.AddService<IOpenFileService>(new OpenFileService());
            serviceProvider.AddService<ISaveFileService>(new SaveFileService());
            serviceProvider.AddService<IAuthenticationService>(new ViewNEW.Services.AuthenticationService(mainWD));
            serviceProvider.AddService<IEditorWidgetService>(new ViewNEW.Services.EditorWidgetService(mainWindowVM));
            serviceProvider.AddService<IStartExternalProcessService>(new StartExternalProcessService());
            serviceProvider.AddService<ISelectFolderService>(new SelectFolderService());
            serviceProvider.AddService<IProjectService>(new ViewNEW.Services.ProjectService(mainWindowVM));
            serviceProvider.AddService<IJumpToService>(new ViewNEW.Services.JumpToService(mainWindowVM, serviceProvider));


            //SIMVis ZModel
            var geometryViewerService = new GeometryViewerService(commandLineArgs, serviceProvider, true);
            // The geometry viewer service receives the raw command-line arguments as well as the
            // provider.
            serviceProvider.AddService<IGeometryViewerService>(geometryViewerService);

            //Site Planner
            serviceProvider.AddService<ISitePlannerService>(new SitePlannerService(serviceProvider, project));

            //Selection
            serviceProvider.AddService<IComponentSelectionService>(new ViewNEW.Services.ComponentSelectionService(mainWindowVM, mainWD));
            // Each selection service gets the main window or view model it works with, and the
            // value field selection also gets the project's value manager.
            serviceProvider.AddService<IComponentInstanceSelectionService>(new ViewNEW.Services.ComponentInstanceSelectionService(mainWindowVM, mainWD));
            serviceProvider.AddService<ITaxonomyEntrySelectionService>(new ViewNEW.Services.TaxonomyEntrySelectionService(mainWD, mainWindowVM));
            serviceProvider.AddService<ITaxonomySelectionService>(new ViewNEW.Services.TaxonomySelectionService(mainWD, mainWindowVM));
            serviceProvider.AddService<ILanguageSelectionService>(new ViewNEW.Services.LanguageSelectionService(mainWD, mainWindowVM));
            serviceProvider.AddService<IValueFieldSelectionService>(new ViewNEW.Services.ValueFieldSelectionService(serviceProvider, project.ValueManager, mainWD));
            serviceProvider.AddService<INetworkSelectionService>(new ViewNEW.Services.NetworkSelectionService(mainWindowVM, mainWD));
            serviceProvider.AddService<ISimNetworkSelectionService>(new ViewNEW.Services.SimNetworkSelectionService(mainWindowVM, mainWD));
            // Registers the main window itself as the anchorables service.
            serviceProvider.AddService(mainWD as IAnchorablesService);


            // misc services
            serviceProvider.AddService<ICopyPasteService>(new ViewNEW.Services.CopyPasteService());
            serviceProvider.AddService<IJumpToSimNetworkElementService>(new ViewNEW.Services.JumpToSimNetworkElementService(mainWindowVM));
            // Application.MainWindow is set by WPF to the first window created, here mainWD. Its
            // DataContext is cast to MainWindowVM and passed to the instance viewer.
            serviceProvider.AddService<IInstanceViewerService>(new ViewNEW.Services.InstanceViewerService(serviceProvider, (ViewNEW.MainWindowContent.MainWindowVM)MainWindow.DataContext));
            // end misc services


            mainWindowVM.ValueMappingToolVM.Loaded();

            // Fetches the window registered above under the Window type.
            var mainWindow = serviceProvider.GetService<Window>();
            // Closing the main window calls Window_Closed, which shuts down the whole application.
            mainWindow.Closed += Window_Closed;

            //Add Plugin directories for Debugging
            foreach (DirectoryInfo dir in pluginDirectoryDebug)
            {
                // The debug folders must be added before Initialize below so their plugins are
                // discovered.
                PluginManager.PluginDirectories.Add(dir);
            }


            //Load plugins
            Util.ComponentBuilderPluginManager.Initialize(new ViewNEW.PluginManagers.PluginData(serviceProvider, mainWD, mainWindowVM.CurrentProject, project), AppSettings.Instance.DisabledPlugins);
            // Plugin folder cleanup runs after the plugins have been initialized.
            ViewNEW.AutoUpdate.Updater.CleanupPluginDirectories();

            // The elevation provider service is registered only after plugin initialization.
            serviceProvider.AddService<IElevationProviderService>(new ViewNEW.Services.ElevationProviderService(serviceProvider));

            // The update check is started before the window is shown.
            mainWindowVM.CheckForUpdates();

            //Show mainWindow first so it creates a reference to it
            mainWindow.Show();
            // Setting Topmost on and immediately off brings the window to the front without
            // keeping it always on top.
            mainWindow.Topmost = true;
            mainWindow.Topmost = false;

            //Show License on each launch if not for the exact version of the user
            if (!Debugger.IsAttached)
            {
                if (AppSettings.Instance.ShowTermsDialog || AppSettings.Instance.Version == null || AppSettings.Instance.Version.Major != Assembly.GetExecutingAssembly().GetName().Version.Major ||
                    AppSettings.Instance.Version.Minor != Assembly.GetExecutingAssembly().GetName().Version.Minor ||
                    AppSettings.Instance.Version.Build != Assembly.GetExecutingAssembly().GetName().Version.Build)
                {
                    // The dialog is modal and owned by the main window, so startup waits here
                    // until the user answers.
                    var dialog = new ViewNEW.Terms.TermsDialog(false);
                    dialog.Owner = mainWindow;
                    dialog.ShowDialog();

                    // Declining closes the main window, which shuts the application down through
                    // Window_Closed.
                    if (dialog.WindowDialogResult == false)
                    {
                        //Close the application
                        mainWindow.Close();
                    }
                    else
                    {
                        //Save SettingsJson
                        AppSettings.Instance.ShowTermsDialog = !dialog.IsCheckBoxTicked;
                    }
                    // The running version is recorded whether the terms were accepted or declined.
                    // OnExit then saves it.
                    AppSettings.Instance.Version = Assembly.GetExecutingAssembly().GetName().Version;
                }
            }
        }


        /// <summary>
        /// Action on the window reference getting closed
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Shutdown ends the dispatcher loop and raises OnExit, where the settings are saved.
            Current.Shutdown();
        }


        /// <summary>
        /// Actions performed on exit of the application
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            //Save Settings
            AppSettingsIO.Save(AppSettings.Instance);

            // Settings are saved before the base exit processing.
            base.OnExit(e);
        }

        private void CurrentDomain_FirstChanceException(object sender, FirstChanceExceptionEventArgs e)
        {
        }

        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
        }

        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Marking the exception as observed keeps it from being escalated by the runtime's
            // unobserved-task policy.
            e.SetObserved();
        }

        private void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // With a debugger attached, the exception is left unhandled so it reaches the
            // debugger. Without one, it is logged and the process ends.
            if (!Debugger.IsAttached)
            {
               
                //Handle Unhandled Exception
                FileInfo f = ExceptionToFileWriter.Write(e.Exception, null);

                // The message box appears only if a log file was written. The process is killed in
                // both cases.
                if (f != null)
                    System.Windows.MessageBox.Show($"An unhandled exception happened :(\nExiting application\n\nThe error log can be found at {Path.GetFullPath(f.FullName)}",
                        "Unhandled Exception", MessageBoxButton.OK, MessageBoxImage.Error);
    
                        // Kill ends the process immediately, so OnExit does not run and the
                        // settings are not saved.
                        Process.GetCurrentProcess().Kill();
            }
        }


        /// <summary>
        /// Reads the .NET Framework release number from the registry and warns, without stopping
        /// startup, when it is below the 4.7.2 release number.
        /// </summary>
        private static void CheckNETVersion()
        {
            // Maps a release number to a version name by checking thresholds from highest to
            // lowest. For example, 461000 is at least 460798 but below 461308, so it gives "4.7".
            string CheckFor45PlusVersion(int releaseKey)
            {
                if (releaseKey >= 461808)
                    return "4.7.2 or later";
                if (releaseKey >= 461308)
                    return "4.7.1";
                if (releaseKey >= 460798)
                    return "4.7";
                if (releaseKey >= 394802)
                    return "4.6.2";
                if (releaseKey >= 394254)
                    return "4.6.1";
                if (releaseKey >= 393295)
                    return "4.6";
                if (releaseKey >= 379893)
                    return "4.5.2";
                if (releaseKey >= 378675)
                    return "4.5.1";
                if (releaseKey >= 378389)
                    return "4.5";
                // This code should never execute. A non-null release key should mean
                // that 4.5 or later is installed.
                return "No 4.5 or later version detected";
            }

            // Opens the 32-bit view of HKEY_LOCAL_MACHINE. The using block disposes the key.
            using (Microsoft.Win32.RegistryKey ndpKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\"))
            {
                if (ndpKey != null && ndpKey.GetValue("Release") != null)
                {
                    // The cast expects the Release value to be stored as a 32-bit integer.
                    int currRelease = (int)ndpKey.GetValue("Release");
                    if (currRelease < 461808)
                        System.Windows.MessageBox.Show($".NET Framework Version 4.7.2 not found. Current version is {CheckFor45PlusVersion(currRelease)}", ".NET Version not found");
                }
                else
                {
                    // Reached when the key or its Release value is absent.
                    System.Windows.MessageBox.Show($".NET Framework Version 4.7.2 not found. Current version is below 4.5", ".NET Version not found");
                }
            }
        }
    }
}
