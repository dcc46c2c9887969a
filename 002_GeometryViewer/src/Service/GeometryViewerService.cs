/*
 * Manages geometry viewer windows, one for each resource key. GeometryViewerService keeps a map
 * from resource key to GeometryViewerInstance. Open either returns an instance that already
 * exists, found by its own key or, in CompareModelAndKey mode, by any model loaded into it, or it
 * builds a window, view model and instance, registers them, shows the window and raises
 * GeometryViewerOpened. Each instance wraps one MainWindow and records the models loaded into it
 * by resource key, which Select uses to turn (resource, id) pairs into geometries. When a window
 * closes, its Closed handler removes the instance from the map.
 */
using GeometryViewer.IO;
using GeometryViewer.Model;
using GeometryViewer.View;
using SIMULTAN;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Exceptions;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Localize;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Services.GenericWPFService;
using SIMULTAN.Utils;
using SIMULTAN.Utils.BackgroundWork;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace GeometryViewer.Service
{
    /// <summary>
    /// Ties one viewer window to the resource key it was opened for; Open assigns Window and
    /// RootModel right after construction, so they are null before that.
    /// </summary>
    public class GeometryViewerInstance : IGeometryViewerInstance
    {
        public int ResourceKey { get; private set; }

        public GeometryModel RootModel { get; internal set; }

        public MainWindow Window { get; internal set; }

        public GeometrySelectionModel SelectionModel { get; internal set; }
        public SIMULTAN.Exchange.ComponentGeometryExchange ComponentGeometryExchange { get; set; }

        /// <summary>
        /// Models loaded into this window, keyed by resource key; the service searches this map in
        /// CompareModelAndKey mode to find a window that already shows a resource.
        /// </summary>
        private Dictionary<int, GeometryModel> geometryModels = new Dictionary<int, GeometryModel>();
        internal Dictionary<int, GeometryModel> GeometryModels => this.geometryModels;

        public IServicesProvider ServiceProvider { get; }


        public GeometryViewerInstance(int resourceKey, IServicesProvider serviceProvider, SIMULTAN.Exchange.ComponentGeometryExchange componentGeometryExchange)
        {
            this.ResourceKey = resourceKey;
            this.ComponentGeometryExchange = componentGeometryExchange;

            this.ServiceProvider = serviceProvider;
        }

        /// <summary>
        /// If the window still reports itself open after Close, the close was refused, and Cancel
        /// is set so the caller can stop its own shutdown.
        /// </summary>
        public void Close(System.ComponentModel.CancelEventArgs e)
        {
            if (Window.IsOpen)
            {
                Window.Close();

                if (Window.IsOpen)
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Brings the window in view and updates the focus
        /// </summary>
        public void Focus()
        {
            // The window is restored from minimized first, so it is actually visible before it is
            // brought into view and focused.
            if (Window.WindowState == WindowState.Minimized)
                Window.WindowState = WindowState.Normal;

            Window.BringIntoView();
            Window.Focus();
        }


        public void AddModel(int resourceKey, GeometryModel model)
        {
            // The first model registered for a key is kept; a second add with the same key is
            // ignored rather than replacing it or throwing.
            if (!geometryModels.ContainsKey(resourceKey))
                geometryModels.Add(resourceKey, model);
        }

        public void RemoveModel(int resourceKey)
        {
            // Removing a key that is not present does nothing.
            geometryModels.Remove(resourceKey);
        }


        /// <summary>
        /// Each (resource key, geometry id) pair is resolved through this window's models; pairs
        /// whose resource is not loaded here, or whose id finds no geometry, are skipped silently.
        /// </summary>
        public void Select(IEnumerable<(int, ulong)> geometries, bool clearSelection = false)
        {
            List<BaseGeometry> geos = new List<BaseGeometry>();
            foreach (var (resource, id) in geometries)
            {
                if (geometryModels.TryGetValue(resource, out var model))
                {
                    var geo = model.Geometry.GeometryFromId(id);
                    if (geo != null)
                    {
                        // A polyline is selected through its edges, so its member edges are added
                        // instead of the polyline itself.
                        if (geo is Polyline polyline)
                            geos.AddRange(polyline.Edges.Select(x => x.Edge));
                        else
                            geos.Add(geo);
                    }
                }
            }

            // The clear happens even when nothing resolved, so clearSelection=true with no matches
            // leaves an empty selection; SelectionModel.Select is called only when the list is not
            // empty.
            if (clearSelection) this.SelectionModel.Clear();
            if (geos.Count > 0) this.SelectionModel.Select(geos, false);
        }

        public void RegisterWidget(object viewModel, DataTemplate dataTemplate)
        {
            // The widget is registered only when the docking manager uses an
            // AvalonDataTemplateSelector; otherwise the call does nothing. The cast of DataContext
            // to MainWindowVM throws if the window has any other data context.
            if (Window.MainDockingManager.LayoutItemTemplateSelector is AvalonDataTemplateSelector adts)
            {
                adts.Templates.Add(dataTemplate);
                ((MainWindowVM)Window.DataContext).Anchorables.Add(viewModel);
            }
        }
    }

    public class GeometryViewerService : IGeometryViewerService
    {
        /// <summary>
        /// Open instances keyed by the resource key each was opened for; Open adds entries and
        /// MainWindow_Closed removes them.
        /// </summary>
        Dictionary<int, GeometryViewerInstance> instances;
        public event GeometryViewerOpenedEventHandler GeometryViewerOpened;
        private void NotifyGeometryViewerOpened(IGeometryViewerInstance instance)
        {
            if (GeometryViewerOpened != null) GeometryViewerOpened(instance);
        }

        public IServicesProvider ServiceProvider { get; private set; }

        /// <summary>
        /// Registers the language dictionary, loads user settings, applies an optional "-lang
        /// &lt;culture&gt;" argument and sets the current thread's cultures. An exception inside
        /// the try block is written to a file and shown as a message instead of propagating; only a
        /// null provider throws out of the constructor.
        /// </summary>
        public GeometryViewerService(string[] args, IServicesProvider serviceProvider, bool enablePlugins = true)
        {
            if (serviceProvider == null)
                throw new ArgumentNullException($"{nameof(serviceProvider)} may not be null");

            this.instances = new Dictionary<int, GeometryViewerInstance>();

            this.ServiceProvider = serviceProvider;

            try
            {
                LocalizationProvider.Instance.RegisterDictionary(new LocalizationAssembly("SIMULTAN.Lang", typeof(SIMULTAN.Lang).Assembly));

                UserSettingsIO.Load(SIMULTAN.Data.Geometry.GeometrySettings.Instance, GeometryViewer.Model.UserSettings.Instance);

                // "-lang" must be followed by a culture name: with args {"-lang", "de-DE"} the UI
                // culture becomes de-DE. A trailing "-lang" with nothing after it shows an error
                // and returns early, which skips the thread culture assignment below. An unknown
                // culture name makes CultureInfo throw, and the catch below handles that.
                var index = Array.IndexOf(args, "-lang");
                if (index != -1)
                {
                    if (args.Length <= index + 1)
                    {
                        var messageService = serviceProvider.GetService<IMessageService>();
                        messageService.ShowMessage(string.Format(SIMULTAN.Lang.GEO_MAIN_MSGBOX_NO_LANG_CODE, AppDomain.CurrentDomain.FriendlyName), SIMULTAN.Lang.GEO_MAIN_MSGBOX_WRONG_PARAMETERS, MessageType.Error);
                        return;
                    }
                    var culture = new CultureInfo(args[index + 1]);
                    LocalizationProvider.Instance.UICulture = culture;
                }

                // This runs after the optional -lang override, so the current thread picks up the
                // chosen UI culture.
                System.Threading.Thread.CurrentThread.CurrentCulture = LocalizationProvider.Instance.Culture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = LocalizationProvider.Instance.UICulture;
            }
            catch (Exception ex)
            {
                var file = ExceptionToFileWriter.Write(ex);
                serviceProvider.GetService<IMessageService>().ShowMessage(string.Format(SIMULTAN.Lang.GEO_MAIN_MSGBOX_UNHANDLED_EXCEPTION, ex.Message, file.FullName), SIMULTAN.Lang.GEO_MAIN_MSGBOX_UNHANDLED_EXCEPTION_TITLE, MessageType.Error);
            }
        }

        /// <summary>
        /// CompareResource checks only for a window opened with this exact key. CompareModelAndKey
        /// also counts a window that has a model with this key loaded. Any other mode returns
        /// false. Key -1 is rejected as invalid.
        /// </summary>
        public bool IsOpen(ResourceFileEntry resource, OpenMode mode)
        {
            if (resource == null)
                throw new ArgumentNullException($"{nameof(resource)} may not be null");

            if (resource.Key == -1)
                throw new ArgumentException("Invalid resource key");

            bool isResourceOpen = this.instances.ContainsKey(resource.Key);
            if (mode == OpenMode.CompareResource) return isResourceOpen;
            if (mode == OpenMode.CompareModelAndKey)
            {
                if (isResourceOpen) return isResourceOpen;
                return this.instances.Any(x => x.Value.GeometryModels.ContainsKey(resource.Key));
            }
            return false;
        }

        /// <summary>
        /// Returns an instance that is already open instead of opening a second window for the same
        /// resource. In CompareModelAndKey mode, a window that merely holds the model also counts.
        /// A new window gets its own ServicesProvider built on the service's provider, so the
        /// message service added below belongs only to that window's provider object.
        /// </summary>
        public GeometryViewerInstance Open(int resource, OpenMode mode, SIMULTAN.Projects.ProjectData projectData)
        {
            MainWindow mainWindow = null;
            try
            {
                if (this.instances.TryGetValue(resource, out var instance))
                    return instance;

                if (mode == OpenMode.CompareModelAndKey)
                {
                    foreach (var kv in this.instances)
                    {
                        if (kv.Value.GeometryModels.ContainsKey(resource))
                            return kv.Value;
                    }
                }

                var mainWindowServiceProvider = new ServicesProvider(this.ServiceProvider);

                var inst = new GeometryViewerInstance(resource, mainWindowServiceProvider, projectData.ComponentGeometryExchange);
                var viewModel = new MainWindowVM(inst, mainWindowServiceProvider, projectData);
                mainWindow = new MainWindow(viewModel);
                // The window and the root model exist only after the view model and window have
                // been built from the instance, so they are assigned to it afterwards.
                inst.Window = mainWindow;
                inst.RootModel = viewModel.RootModel;

                // This handler is what removes the instance from the instances map again once the
                // window closes.
                mainWindow.Closed += MainWindow_Closed;

                this.instances.Add(resource, inst);

                // Messages shown through this window's provider are displayed by a
                // MessageBoxMessageService constructed with this window.
                mainWindowServiceProvider.AddService<IMessageService>(new MessageBoxMessageService(mainWindow));

                mainWindow.Show();
                mainWindow.BringIntoView();

                this.NotifyGeometryViewerOpened(inst);

                return inst;
            }
            catch (Exception ex) when (!Debugger.IsAttached)
            {
                // Outside a debugger, any failure while opening is written to the console and to a
                // file and reported to the user; the partly built window is closed and null is
                // returned. With a debugger attached, the exception propagates instead.
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
                var file = ExceptionToFileWriter.Write(ex);
                this.ServiceProvider.GetService<IMessageService>().ShowMessage(string.Format(SIMULTAN.Lang.GEO_FATAL_STARTUP_ERROR, file.FullName), SIMULTAN.Lang.GEO_FATAL_STARTUP_ERROR_TITLE, MessageType.Error);
                mainWindow?.Close();
                return null;
            }
        }

        public IGeometryViewerInstance Open(ResourceFileEntry resource, OpenMode mode, SIMULTAN.Projects.ProjectData projectData)
        {
            if (resource == null)
                throw new ArgumentNullException($"{nameof(resource)} may not be null");

            if (resource.Key == -1)
                throw new ArgumentException("Invalid resource key");

            return this.Open(resource.Key, mode, projectData);
        }

        /// <summary>
        /// Iterates over a snapshot because each successful close raises Closed, and
        /// MainWindow_Closed then removes that entry from the map during the loop. Stops at the
        /// first window that refuses to close and returns false; windows closed before it stay
        /// closed.
        /// </summary>
        public bool CloseAll(System.ComponentModel.CancelEventArgs e)
        {
            var windows = this.instances.ToList();
            foreach (var entry in windows)
            {
                entry.Value.Close(e);
                if (e.Cancel)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes the stored layout and/or settings now and records the requests on
        /// UserSettingsIO; the flags are or-ed, so a later call with false never undoes an earlier
        /// reset request.
        /// </summary>
        public void ResetSettings(bool resetSettings, bool resetLayout)
        {
            if (resetLayout) DockLayoutIO.Delete(UserSettingsIO.LayoutFile);
            if (resetSettings) UserSettingsIO.Delete(SIMULTAN.Data.Geometry.GeometrySettings.Instance);

            UserSettingsIO.ResetLayout |= resetLayout;
            UserSettingsIO.ResetSettings |= resetSettings;
        }

        public void Select(IEnumerable<(int, ulong)> geometries, bool clearSelection = false)
        {
            // Forwards the same list to every open window; each window ignores pairs it has no
            // model for.
            this.instances.ForEach((x) => x.Value.Select(geometries, clearSelection));
        }

        private void MainWindow_Closed(object sender, EventArgs e)
        {
            // The event supplies only the window as sender, so the instance is found by comparing
            // windows; First throws if no registered instance owns the sender.
            var entry = this.instances.First(x => x.Value.Window == sender);
            this.instances.Remove(entry.Key);
        }
    }

}
