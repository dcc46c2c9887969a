using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Plugins;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.SimGeo;
using SIMULTAN.Utils;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.UndoRedo;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using SIMULTAN.UI.Communication;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using GeometryViewer.View.BackgroundTaskOverlay;
using System.Collections.Specialized;
using MessageType = SIMULTAN.UI.Communication.MessageType;

namespace GeometryViewer.View
{
    /// <summary>
    /// Main view model for this document
    /// </summary>
#pragma warning disable CS0108
    public class MainWindowVM : ServiceProviderVM
#pragma warning restore CS0108
    {
        #region Nested classes
        public delegate void FocusChangedEventHandler(object sender, BaseDockWidgetVM vm);
        #endregion

        #region Properties

        /// <summary>
        /// Viewport View model
        /// </summary>
        private CustomViewportVM viewportVM;
        /// <summary>
        /// Viewport View model
        /// </summary>
        public CustomViewportVM ViewportVM
        {
            get
            {
                // Viewport needs services. We can't initialize it in the ctor because the service provider is set in the init function
                if (viewportVM == null)
                    viewportVM = new CustomViewportVM(this.Models, this);
                return viewportVM;
            }
        }

        /// <summary>
        /// Home Ribbon View Model
        /// </summary>
        private MainWindow.HomeRibbonVM homeRibbonVM;
        /// <summary>
        /// Home Ribbon View Model
        /// </summary>
        public MainWindow.HomeRibbonVM HomeRibbonVM
        {
            get
            {
                // Created lazily on first access, like the other ribbon view model.
                if (homeRibbonVM == null)
                    homeRibbonVM = new MainWindow.HomeRibbonVM(this);

                return homeRibbonVM;
            }
        }


        /// <summary>
        /// View Ribbon View Model
        /// </summary>
        private MainWindow.ViewRibbonVM viewRibbonVM;
        /// <summary>
        /// View Ribbon View Model
        /// </summary>
        public MainWindow.ViewRibbonVM ViewRibbonVM
        {
            get
            {
                if (viewRibbonVM == null)
                    viewRibbonVM = new MainWindow.ViewRibbonVM(this);

                return viewRibbonVM;
            }
        }

        /// <summary>
        /// Property editor for geometries
        /// </summary>
        public PropertyEditor.PropertyEditorVM PropertyEditorVM { get; }

        /// <summary>
        /// Geometry manager
        /// </summary>
        public GeometryManager.GeometryManagerVM GeometryManagerVM { get; }

        /// <summary>
        /// Geo reference manager
        /// </summary>
        public GeoReferences.GeoReferenceManagerVM GeoReferenceManagerVM { get; }

        /// <summary>
        /// Value Mapping view
        /// </summary>
        public ValueMappings.ValueMappingControlVM ValueMappingVM { get; }


        /// <summary>
        /// The current active geometry model 
        /// </summary>
        public GeometryModel RootModel { get; }

        /// <summary>
        /// All loaded <see cref="GeometryModel"/>s. This is a collection of all <see cref="RootModel"/> and all its linked models.
        /// </summary>
        public ObservableCollection<GeometryModel> Models { get; private set; }

        /// <summary>
        /// The selection model of the GeometryViewer and its viewport
        /// </summary>
        public GeometrySelectionModel SelectionModel { get; private set; }

        /// <summary>
        /// Current active layer of the geometry model
        /// </summary>
        public Layer ActiveLayer
        {
            get
            {
                // We have no selected elements so return the current layer if we have one
                if (SelectionModel.SelectedGeometry.Count == 0)
                {
                    return activeLayer;
                }

                // We can only define an active layer if all of the elements are the same
                var first = SelectionModel.SelectedGeometry.First().Layer;
                // An active layer is reported only when every selected element shares one layer. A
                // mixed selection gives null, which the ribbon can show as "no single layer".
                if (SelectionModel.SelectedGeometry.All(x => x.Layer == first))
                {
                    return first;
                }
                // Null here does not change the stored activeLayer or LastActiveLayer.
                return null;
            }
            set
            {
                if (activeLayer != value)
                {
                    activeLayer = value;
                    NotifyPropertyChanged();

                    // LastActiveLayer ignores null, so it keeps the most recent non-null layer for
                    // actions that need one even when ActiveLayer is cleared.
                    this.LastActiveLayer = value;
                }
            }
        }
        private Layer activeLayer;
        /// <summary>
        /// Last active layer of the geometry model that was not null
        /// </summary>
        public Layer LastActiveLayer { get => lastActiveLayer; private set { if (value != null) { lastActiveLayer = value; NotifyPropertyChanged(); } } }
        private Layer lastActiveLayer;


        /// <summary>
        /// The geometry instance
        /// </summary>
        public Service.GeometryViewerInstance Instance { get; }

        /// <summary>
        /// The parent window. Needed for some UI elements
        /// </summary>
        public GeometryViewer.MainWindow MainWindow { get; set; }

        /// <summary>
        /// Returns the project data
        /// </summary>
        public ProjectData ProjectData { get; }

        /// <summary>
        /// Documents, in this case the only document is the viewport
        /// </summary>
        public ObservableCollection<object> Documents { get; private set; }

        /// <summary>
        /// Anchorables, in this case all tool windows
        /// </summary>
        public ObservableCollection<object> Anchorables { get; private set; }

        /// <summary>
        /// Represents the window title
        /// </summary>
        public string WindowTitle
        {
            get
            {
                return string.Format(SIMULTAN.Lang.GEO_MAINWINDOW_TITLE, this.RootModel.File.Name);
            }
        }

        /// <summary>
        /// Command that closes the window
        /// </summary>
        public System.Windows.Input.ICommand ExitCommand { get; private set; }

        /// <summary>
        /// Command that imports geometries
        /// </summary>
        public System.Windows.Input.ICommand ImportCommand { get; private set; }

        /// <summary>
        /// Command that exports geometries
        /// </summary>
        public System.Windows.Input.ICommand ExportCommand { get; private set; }

        /// <summary>
        /// Command that saves the geometries
        /// </summary>
        public System.Windows.Input.ICommand SaveCommand { get; private set; }

        /// <summary>
        /// <see cref="UndoRedoManager"/> instance for this document
        /// </summary>
        public UndoRedoManager UndoManager { get; private set; }

        /// <summary>
        /// Overlay that shows when a task is still running
        /// </summary>
        public BackgroundTaskManager BackgroundTaskManager { get; private set; }

        #endregion
        #region Events
        /// <summary>
        /// Event that is raised whenever the application recognizes that focus has changed from one <see cref="BaseDockWidgetVM"/> to another.
        /// </summary>
        public event FocusChangedEventHandler FocusChanged;
        #endregion

        /// <summary>
        /// Maps the <see cref="ImportWarningReason"/> to users messages within <see cref="GeometryService_ImporterWarning(IEnumerable{ImportWarningMessage})"/>
        /// </summary>
        private Dictionary<ImportWarningReason, string> messageTranslation = new Dictionary<ImportWarningReason, string> {
            { ImportWarningReason.FileToReferenceNotFound, SIMULTAN.Lang.SIMDE_ERROR_IMPORTING_FILE_NOT_FOUND },
            { ImportWarningReason.ImportFailure, SIMULTAN.Lang.SIMDE_ERROR_IMPORTING_GEOMETRY },
        };

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="serviceProvider"></param>
        public MainWindowVM(Service.GeometryViewerInstance instance, IServicesProvider serviceProvider, ProjectData projectData) : base(serviceProvider)
        {
            if (instance == null) throw new ArgumentNullException(string.Format(SIMULTAN.Lang.GEO_EXC_ARGUMENT_NULL_OR_EMPTY, nameof(instance)));

            this.Instance = instance;
            this.ProjectData = projectData;

            // Removing first keeps this instance from being subscribed twice to the project's
            // ImporterWarning event.
            ProjectData.GeometryModels.ImporterWarning -= GeometryService_ImporterWarning;
            ProjectData.GeometryModels.ImporterWarning += GeometryService_ImporterWarning;

            // The resource behind the instance key must be a ResourceFileEntry; any other kind
            // makes this cast throw.
            var rootResource = (ResourceFileEntry)projectData.AssetManager.GetResource(instance.ResourceKey);

            this.UndoManager = new UndoRedoManager();

            this.BackgroundTaskManager = new BackgroundTaskManager();

            this.PropertyEditorVM = new PropertyEditor.PropertyEditorVM(this, this.ServiceProvider);

            this.ExitCommand = new LCommand((x) => { this.MainWindow.Close(); });
            this.ImportCommand = new LCommand((x) => this.OnImport());
            this.ExportCommand = new LCommand((x) => this.OnExport());
            this.SaveCommand = new LCommand((x) => this.OnSave());

            this.Models = new ObservableCollection<GeometryModel>();
            this.Models.CollectionChanged += this.Models_CollectionChanged;
            GeometryModel rootModel = null;

            // Create / Load root model
            if (rootResource.Exists)
            {
                List<SimGeoIOError> errors = new List<SimGeoIOError>();
                // Loads the stored model from the resource. Any problems found while reading go
                // into the error list and are shown afterwards, one error message per entry; they
                // do not stop the load.
                rootModel = SimGeoIO.Load(rootResource, projectData, errors, OffsetAlgorithm.UseOldestVersion);
                foreach (var error in errors)
                    CommunicationProvider.Instance.ShowMessage(string.Format(Model.SimGeoErrorReasonTranslation.Translation[error.Reason], error.Data), MessageType.Error);
            }
            else
            {
                GeometryModelData modelData = new GeometryModelData(projectData.DispatcherTimerFactory);
                // A new model starts with a single layer named "0", so ActiveLayer has a layer to
                // select.
                modelData.Layers.Add(new Layer(modelData, "0") { Color = new DerivedColor(SIMULTAN.Data.SimMath.SimColors.White, false) });
                rootModel = new GeometryModel(SIMULTAN.Lang.GEO_NEW_MODEL_NAME, rootResource, OperationPermission.None, modelData);
            }

            // Setup stuff related to the root model
            this.SelectionModel = new GeometrySelectionModel(this.Models);
            instance.SelectionModel = this.SelectionModel;

            this.SelectionModel.SelectionChanged += this.SelectionModel_SelectionChanged;

            projectData.GeometryModels.AddGeometryModel(rootModel);
            // Starts with an empty visited set. RegisterModel records each file it reaches, so
            // link cycles and models linked from several places are registered only once.
            this.RegisterModel(rootModel, new HashSet<ResourceFileEntry>());

            this.RootModel = rootModel;

            this.GeometryManagerVM = new GeometryManager.GeometryManagerVM(this, UndoManager, this.SelectionModel);
            this.GeoReferenceManagerVM = new GeoReferences.GeoReferenceManagerVM(this);
            this.ValueMappingVM = new ValueMappings.ValueMappingControlVM(this, this.ServiceProvider);

            // Set only after the models are registered. While ActiveLayer is still null, the Add
            // notifications that call GeometryModelReplaced(null, ...) do nothing.
            this.ActiveLayer = this.RootModel.Geometry.Layers.FirstOrDefault();

            Documents = new ObservableCollection<object>() { this.ViewportVM };
            Anchorables = new ObservableCollection<object>() {
                this.GeometryManagerVM,
                this.PropertyEditorVM,
                this.GeoReferenceManagerVM,
                this.ValueMappingVM
            };

            foreach (var wnd in this.Anchorables)
                ((BaseDockWidgetVM)wnd).PropertyChanged += MainWindowVM_PropertyChanged;
        }

        /// <summary>
        /// Event that fires when a warning is triggered during reading a file from disk
        /// </summary>
        /// <param name="messages"></param>
        private void GeometryService_ImporterWarning(IEnumerable<ImportWarningMessage> messages)
        {
            var message = "";
            foreach (var m in messages)
            {
                // All messages are joined into a single dialog, one line each. A reason with no
                // translation throws before anything is shown.
                if (messageTranslation.TryGetValue(m.Reason, out var msgTranslated))
                    message += string.Format(msgTranslated + "\n", m.Data);
                else
                    throw new KeyNotFoundException("Failed to find translation for reason");
            }

            CommunicationProvider.Instance.ShowMessage(message, MessageType.Error);
        }

        /// <summary>
        /// Event Handler that manages Document and Anchorables
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainWindowVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var curSender = (BaseDockWidgetVM)sender;
            if (e.PropertyName == nameof(curSender.IsClosed))
            {
                // A closed panel loses focus and an opened one takes it. This in turn runs the
                // IsFocused branch below.
                curSender.IsFocused = !curSender.IsClosed;
            }
            else if (e.PropertyName == nameof(curSender.IsFocused))
            {
                // Losing focus changes nothing, so the last focused panel stays active.
                if (curSender.IsFocused == true)
                {
                    // Only one panel is active at a time. All panels are cleared before the
                    // focused one is marked.
                    foreach (var win in Anchorables)
                    {
                        ((BaseDockWidgetVM)win).IsActive = false;
                    }
                    curSender.IsActive = true;

                    this.FocusChanged?.Invoke(this, curSender);
                }
            }
        }

        #region Model Management

        /// <summary>
        /// Called when a model has been replaced
        /// </summary>
        /// <param name="oldModel"></param>
        /// <param name="newModel"></param>
        private void GeometryModelReplaced(GeometryModelData oldModel, GeometryModelData newModel)
        {
            if (ActiveLayer != null)
            {
                if (ActiveLayer.Model == oldModel)
                {
                    if (newModel != null)
                        ActiveLayer = newModel.LayerFromId(ActiveLayer.Id);
                    else
                        ActiveLayer = null;
                }

                // LastActiveLayer is only remapped when ActiveLayer is not null. LastActiveLayer
                // ignores null assignments, so with newModel null it keeps the old layer.
                if (LastActiveLayer.Model == oldModel)
                {
                    if (newModel != null)
                        LastActiveLayer = newModel.LayerFromId(LastActiveLayer.Id);
                    else
                        LastActiveLayer = null;
                }
            }
        }

        /// <summary>
        /// Called if the linked model collection has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LinkedModels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (GeometryModel m in e.OldItems)
                    UnregisterModel(m);

            if (e.NewItems != null)
                foreach (GeometryModel m in e.NewItems)
                    RegisterModel(m, Models.Select(x => x.File).ToHashSet());
        }

        /// <summary>
        /// Called when an element is added or removed from the <see cref="Models"/> collection 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Models_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (GeometryModel m in e.NewItems)
                    {
                        // Each model in Models is watched for geometry replacement, so that active
                        // layers pointing into the replaced geometry can be remapped by Id.
                        m.Replaced += this.GeometryModel_Replaced;
                        this.GeometryModelReplaced(null, m.Geometry);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (GeometryModel m in e.OldItems)
                    {
                        m.Replaced -= this.GeometryModel_Replaced;
                        // Treated as replacement with nothing, so an active layer from the removed
                        // model is cleared.
                        this.GeometryModelReplaced(m.Geometry, null);
                    }
                    break;
                default:
                    // Only single Add and Remove are handled. A Reset, Replace or Move on Models
                    // throws, so callers must change the collection item by item.
                    throw new NotSupportedException("Operation not supported");
            }
        }


        /// <summary>
        /// Called when a model has been replaced
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GeometryModel_Replaced(object sender, GeometryModelReplacedEventArgs e)
        {
            GeometryModelReplaced(e.OldGeometry, e.NewGeometry);
        }        

        #endregion

        /// <summary>
        /// Called if the selection model of the viewport has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void SelectionModel_SelectionChanged(object sender, GeometrySelectionModel.SelectionChangedEventArgs args)
        {
            // ActiveLayer is derived from the selection, so bindings must re-read it whenever the
            // selection changes.
            this.NotifyPropertyChanged(nameof(ActiveLayer));
        }

        /// <summary>
        /// Called when a document was closed
        /// </summary>
        /// <param name="document"></param>
        public void DocumentClosed(object document)
        {
            // A document may be in either list. Removing it from the bound collections takes it
            // out of the dock layout.
            if (Documents.Contains(document))
                Documents.Remove(document);
            if (Anchorables.Contains(document))
                Anchorables.Remove(document);
        }

        /// <summary>
        /// Called when the main window is closing
        /// </summary>
        public bool OnClosing()
        {
            // With a debugger attached the save prompt is skipped and the window closes without
            // saving.
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                var result = ServiceProvider.GetService<IMessageService>().ShowMessage(
                    SIMULTAN.Lang.GEO_DO_YOU_WANT_TO_SAVE,
                    MessageBoxButton.YesNoCancel,
                    MessageBoxResult.Yes,
                    SIMULTAN.Lang.GEO_DO_YOU_WANT_TO_SAVE_TITLE,
                    SIMULTAN.UI.Services.MessageType.Question,
                    this.MainWindow);

                // Cancel keeps the window open. Returning false tells the caller not to close.
                if (result == MessageBoxResult.Cancel)
                    return false;
                // Closing continues after OnSave whatever its outcome. Save failures are only
                // reported as messages.
                if (result == MessageBoxResult.Yes)
                    this.OnSave();
            }

            // The root is removed from the project's model collection before unregistering, and
            // all models it reaches are released from this instance.
            ProjectData.GeometryModels.RemoveGeometryModel(this.RootModel);
            this.UnregisterModel(this.RootModel, true);

            // Every model must have left Models at this point. Anything left over throws and the
            // close is aborted.
            if (this.Models.Count > 0) throw new Exception("Failed to deregister some models");

            ProjectData.GeometryModels.ImporterWarning -= GeometryService_ImporterWarning;

            // Remove event handler for property changed on dock elements
            foreach (var wnd in this.Anchorables)
                ((BaseDockWidgetVM)wnd).PropertyChanged -= MainWindowVM_PropertyChanged;

            return true;
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                // Accessing the lazy ribbon and viewport properties creates them if they were
                // never shown, so that they can be disposed here.
                this.ViewRibbonVM.Dispose();
                this.ViewportVM.Dispose();
                this.ValueMappingVM.Dispose();
                this.GeometryManagerVM.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Imports one(or multiple) geometries(?) into the document
        /// </summary>
        private void OnImport()
        {
            if (PluginManager.Instance.GeometryImporters.Count > 0)
            {
                var filter = "";
                var filterText = "";
                Dictionary<int, ISimGeometryImporter> filterIndex = new Dictionary<int, ISimGeometryImporter>();

                // Index 1 is taken by the leading "all supported" entry, so importer n gets
                // FilterIndex n + 1. For example, with two importers, FilterIndex 2 selects
                // filterIndex[1], the first importer.
                int count = 1;
                foreach (var importer in PluginManager.Instance.GeometryImporters)
                {
                    filterText += string.Format("{0}", importer.FileDialogFilterText);
                    var extSingle = "";
                    foreach (var s in importer.FileDialogFilterExtensions)
                    {
                        filter += s + ";";
                        extSingle += string.Format("{0};", s);
                    }
                    // Drops the trailing ';'. This expects every importer to have at least one
                    // extension. The same applies to the filter and filterText trims below when at
                    // least one importer exists.
                    extSingle = extSingle.Substring(0, extSingle.Length - 1);
                    filterText += string.Format("|{0}|", extSingle);
                    filterIndex.Add(count, importer);
                    count++;
                }
                filter = filter.Substring(0, filter.Length - 1);
                filterText = filterText.Substring(0, filterText.Length - 1);
                filterText = string.Format("{0}|{1}|{2}", SIMULTAN.Lang.GEO_IMPORTER_ALL_SUPPORTED, filter, filterText);

                var openFileDialog = new OpenFileDialog
                {
                    Filter = filterText,
                    Title = SIMULTAN.Lang.GEO_IMPORTER_DIALOG_TITLE,
                    CheckFileExists = true,
                    CheckPathExists = true,
                };

                if (openFileDialog.ShowDialog() == true)
                {
                    ISimGeometryImporter selImporter = null;
                    // FilterIndex 1 is the combined entry, so the importer is chosen from the
                    // picked file's extension.
                    if (openFileDialog.FilterIndex == 1)
                    {
                        FileInfo finfo = new FileInfo(openFileDialog.FileName);
                        // The extension is matched with a leading '*', so ".obj" is looked up as
                        // "*.obj". First throws if no importer lists the chosen extension.
                        selImporter = PluginManager.Instance.GeometryImporters.First(x => x.FileDialogFilterExtensions.Contains("*" + finfo.Extension));
                    }
                    else
                    {

                        // Shifted by one because of the leading combined entry.
                        selImporter = filterIndex[openFileDialog.FilterIndex - 1];
                    }

                    selImporter.Import(new FileInfo(openFileDialog.FileName),
                        new Model.ImporterPluginData(Models, this.MainWindow, this.UndoManager));
                }
            }
            else
                CommunicationProvider.Instance.ShowMessage(SIMULTAN.Lang.GEO_NO_IMPORTER_FOUND, MessageType.Error);
        }

        /// <summary>
        /// Exports one geometry to an external format
        /// </summary>
        private void OnExport()
        {
            if (PluginManager.Instance.GeometryExporters.Count > 0)
            {
                var filter = "";
                var filterText = "";
                Dictionary<int, ISimGeometryExporter> filterIndex = new Dictionary<int, ISimGeometryExporter>();

                // The export dialog has no "all supported" entry, so FilterIndex 1 is the first
                // exporter and the dictionary is indexed directly without an offset.
                int count = 1;
                foreach (var exporter in PluginManager.Instance.GeometryExporters)
                {
                    filterText += string.Format("{0}", exporter.FileDialogFilterText);
                    // Here FileDialogFilterExtensions is used as one string and inserted into the
                    // filter as it is.
                    var extSingle = exporter.FileDialogFilterExtensions;
                    filter += exporter.FileDialogFilterExtensions + ";";
                    filterText += string.Format("|{0}|", extSingle);
                    filterIndex.Add(count, exporter);
                    count++;
                }
                filter = filter.Substring(0, filter.Length - 1);
                filterText = filterText.Substring(0, filterText.Length - 1);
                var saveFileDialog = new SaveFileDialog
                {
                    Filter = filterText,
                    Title = SIMULTAN.Lang.GEO_EXPORTER_DIALOG_TITLE,
                    CheckPathExists = true,
                };

                if (saveFileDialog.ShowDialog() == true)
                {
                    ISimGeometryExporter selExporter = null;
                    // FilterIndex is 1-based and matches the keys assigned in the loop above.
                    selExporter = filterIndex[saveFileDialog.FilterIndex];
                    selExporter.Export(new FileInfo(saveFileDialog.FileName),
                        new Model.ExporterPluginData(Models, this.MainWindow));
                }
            }
            else
                CommunicationProvider.Instance.ShowMessage(SIMULTAN.Lang.GEO_NO_EXPORTER_FOUND, MessageType.Error);

        }

        /// <summary>
        /// Saves all geometries of the document
        /// </summary>
        private void OnSave()
        {
            try
            {
                bool success = false;

                var projService = this.ServiceProvider.GetService<IProjectService>();

                // If no project service is registered, only the fallback save below runs.
                if (projService != null)
                {
                    success = projService.Save();
                    if (success)
                        CommunicationProvider.Instance.ShowMessage(
                            string.Format(SIMULTAN.Lang.GEO_SAVED_AT, DateTime.Now.ToString(SIMULTAN.Lang.GEO_TIME_FORMAT)),
                            MessageType.Information);
                    else
                        CommunicationProvider.Instance.ShowMessage(SIMULTAN.Lang.GEO_SAVE_OPERATION_FAILED, MessageType.Error);
                }

                // Project service missing or not saved
                if (!success)
                {
                    // Fallback when there is no project service or its save failed. Models[0] is
                    // the root model, because the root is registered first. WriteMode.UpdateAll
                    // writes it to its own file.
                    success = SimGeoIO.Save(this.Models[0], this.Models[0].File, SimGeoIO.WriteMode.UpdateAll);
                    if (success)
                        CommunicationProvider.Instance.ShowMessage(
                            string.Format(SIMULTAN.Lang.GEO_SAVE_GEO_AT, DateTime.Now.ToString(SIMULTAN.Lang.GEO_TIME_FORMAT)),
                            MessageType.Information);
                    else
                        CommunicationProvider.Instance.ShowMessage(SIMULTAN.Lang.GEO_SAVE_GEO_OPERATION_FAILED, MessageType.Error);
                }

            }
            catch (ModelInconsistentException ex)
            {
                CommunicationProvider.Instance.ShowMessage(
                    string.Format(SIMULTAN.Lang.GEO_SAVE_MODEL_INCONSISTENT, ex.Message),
                    MessageType.Error);

                // The inconsistency is already shown to the user. The console output keeps the
                // stack trace for diagnosis.
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
            }

        }

        /// <summary>
        /// Registers a <see cref="GeometryModel"/> with this instance/document of the plugin
        /// </summary>
        /// <param name="model">The <see cref="GeometryModel"/> to be registered</param>
        private void RegisterModel(GeometryModel model, HashSet<ResourceFileEntry> addedModels)
        {
            // The visited set is keyed by file. A second model object with the same file is
            // ignored here.
            if (addedModels.Contains(model.File)) return;
            addedModels.Add(model.File);

            this.Instance.AddModel(model.File.Key, model);

            // The model may already be in Models, for example when it is relinked. The Contains
            // check avoids duplicates.
            if (!Models.Contains(model))
                Models.Add(model);

            // Each registered model's link list is watched, so links added or removed later are
            // registered or unregistered.
            model.LinkedModels.CollectionChanged += LinkedModels_CollectionChanged;

            model.LinkedModels.ForEach(m =>
            {
                this.RegisterModel(m, addedModels);
            });
        }

        /// <summary>
        /// De-registers a <see cref="GeometryModel"/> from the <see cref="Instance"/> 
        /// </summary>
        /// <param name="model">The <see cref="GeometryModel"/> to be de-registered</param>
        private void UnregisterModel(GeometryModel model, bool removeRoot = false)
        {
            // Models reachable from the root stay loaded while other links still need them. Only
            // models that are reachable from the given model and not from the root are removed.
            Dictionary<ResourceFileEntry, GeometryModel> rootModels = new Dictionary<ResourceFileEntry, GeometryModel>();
            Dictionary<ResourceFileEntry, GeometryModel> modelModels = new Dictionary<ResourceFileEntry, GeometryModel>();

            SimGeometryModelCollection.GetAllReachableModels(this.RootModel, rootModels);
            SimGeometryModelCollection.GetAllReachableModels(model, modelModels);

            List<ResourceFileEntry> keysToRemove;
            // When the root itself is closed, everything reachable from it is removed. At close
            // the given model is the root, so both dictionaries hold the same keys and the lookup
            // below finds every key.
            if (removeRoot)
                keysToRemove = rootModels.Keys.ToList();
            else
                keysToRemove = modelModels.Keys.Except(rootModels.Keys).ToList();

            foreach (var key in keysToRemove)
            {
                // Entries are taken from modelModels. Every key in keysToRemove must therefore be
                // reachable from the given model.
                var mod = modelModels[key];

                this.Instance.RemoveModel(mod.File.Key);

                // Unsubscribing each removed model mirrors RegisterModel, so later link changes on
                // it no longer reach this view model.
                if (this.Models.Contains(mod))
                    this.Models.Remove(mod);

                mod.LinkedModels.CollectionChanged -= LinkedModels_CollectionChanged;
            }
        }
    }
}
