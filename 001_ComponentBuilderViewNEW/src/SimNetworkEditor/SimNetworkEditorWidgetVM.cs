/*
 * View model behind the network editor canvas. It mirrors one SimNetwork as a collection of
 * visualized elements: blocks, subnetworks, ports of the viewed network, connectors and a
 * temporary line. Handlers attached whenever Network is set keep this collection in sync with the
 * model. Selection is tracked in two parallel lists, one of canvas view models and one of network
 * elements, and every selection change rebuilds PropertyGroups through UpdatePropertyEditor.
 * SetCanvasSize and RepositionNetworkElements grow, shift or shrink the canvas and element
 * positions. Mouse handlers called from the view drive drag operations, and the bitmap cache is
 * switched off while dragging or removing. Copy and cut store the selected elements plus a
 * reference point in the copy-paste service, and paste clones or moves them by the mouse offset.
 */
using Fluent;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Controls.PropertyEditor.InstanceParameters;
using SIMULTAN.UI.Controls.SimNetworkEditorControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ComponentBuilder.ViewNEW.MainWindowContent;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Specialized;
using ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor.PropertyVM;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI.Filters;
using SIMULTAN.Utils;
using System.Windows.Input;
using SIMULTAN.UI.Services;
using System.Windows.Threading;
using ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor;
using SIMULTAN.Data.Components;
using SIMULTAN.Data;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    /// <summary>
    /// Marks the contextual ribbon group tied to this widget.
    /// </summary>
    [ContextRibbonGroup("PART_Contextual_SimNetworkEditor")]
    public class SimNetworkEditorWidgetVM : BaseDockWidgetVM
    {
        /// <summary>
        /// Backing field of Network. Only the Network setter changes it, so event attachment stays
        /// paired with the stored value.
        /// </summary>
        private SimNetwork network;
        /// <summary>
        /// Backing field of CacheMode. It holds either the shared bitmap cache or null.
        /// </summary>
        private CacheMode cachemode;
        private BaseFilterItemVM selectedFilter;
        private List<BaseFilterItemVM> filters;
        private double strokeThickness;
        /// <summary>
        /// Backing field of DragOperation. Its setter also switches the cache mode.
        /// </summary>
        private BaseDragOperation dragOperation;

        /// <summary>
        /// MainWindowVM where this dock widget is displayed. Some properties and services are shared through the main window
        /// </summary>
        public MainWindowVM MainWindowVM { get; }

        //Nasty thing so that the cache is not used when dragging around
        private CacheMode cache = new BitmapCache()
        {
            EnableClearType = false,
            RenderAtScale = 1.0,
            SnapsToDevicePixels = false
        };

        /// <summary>
        /// Collection where all visualized elements are added to
        /// </summary>
        public ObservableCollection<BaseNetworkVisualizedElement> VisualizedElements { get; set; }

        /// <summary>
        /// Parallel to selectedNetworkElements. Selection methods update both lists together, so
        /// they describe the same selection in view model form and in model form.
        /// </summary>
        private List<BaseNetworkVisualizedElement> selectedElements = new List<BaseNetworkVisualizedElement>();

        /// <summary>
        /// Collection of all selected elements
        /// </summary>
        public IEnumerable<BaseNetworkVisualizedElement> SelectedElements { get { return selectedElements; } }
        /// <summary>
        /// Observable so that listeners see selection changes. Network_AssociationChanged and
        /// UpdatePropertyEditor read it to decide what the property editor shows.
        /// </summary>
        private ObservableCollection<ISimNetworkElement> selectedNetworkElements = new ObservableCollection<ISimNetworkElement>();
        /// <summary>
        /// Collection of all selected <see cref="ISimNetworkElement"/>
        /// </summary>
        public IEnumerable<ISimNetworkElement> SelectedNetworkElements { get { return selectedNetworkElements; } }

        /// <summary>
        /// Name of the SIM network being viewed
        /// </summary>
        public string NWName
        {
            // Returns null while no network is set.
            get
            {
                return this.Network?.Name;
            }
            set
            {
                // Writes only on a real change, so setting the same name raises no model change.
                if (this.Network != null && this.Network.Name != value)
                {
                    this.Network.Name = value;
                }
            }
        }
        /// <summary>
        /// Current network being viewed
        /// </summary>
        public SimNetwork Network
        {
            get
            {
                return network;
            }
            set
            {
                // Handlers are removed from the old network before the field is replaced.
                // Otherwise the old network would keep updating this canvas.
                if (this.network != null)
                {
                    this.DetachEvents();
                }
                this.network = value;
                if (this.network != null)
                {
                    // The canvas is rebuilt before events are attached, so collection changes
                    // raised during the rebuild are not handled twice. Setting null leaves the
                    // existing visual elements in place.
                    this.UpdateElements();
                    this.AttachEvents();
                }
                this.NotifyPropertyChanged("Network");
            }
        }

        /// <summary>
        /// <see langword="true"/> if an element in this area is being moved
        /// </summary>
        public bool IsDragging
        {
            get
            {
                // Derived from DragOperation, so a drag counts as active from the moment a drag
                // operation is set until mouse up clears it.
                return this.DragOperation != null;
            }
        }

        /// <summary>
        /// Private auto-property behind CanvasWidth.
        /// </summary>
        private double canvasWidth { get; set; }
        /// <summary>
        /// Width of the canvas
        /// </summary>
        public double CanvasWidth
        {
            get
            {
                return this.canvasWidth;
            }
            set
            {
                // Padding is notified as well, so bindings that depend on canvas size are
                // refreshed.
                this.canvasWidth = value;
                this.NotifyPropertyChanged("Padding");
                this.NotifyPropertyChanged("CanvasWidth");
            }
        }

        private double canvasHeight { get; set; }
        /// <summary>
        /// Height of the canvas
        /// </summary>
        public double CanvasHeight
        {
            get
            {
                return this.canvasHeight;
            }
            set
            {
                this.canvasHeight = value;
                this.NotifyPropertyChanged("Padding");
                this.NotifyPropertyChanged("CanvasHeight");
            }
        }

        /// <summary>
        /// Starts at 1.0, meaning no zoom.
        /// </summary>
        private double zoomScale = 1.0;
        /// <summary>
        /// Stores the current zoom factor on the canvas on which all the blocks are being displayed
        /// </summary>
        public double ZoomScale
        {
            get { return this.zoomScale; }
            set
            {
                // Padding depends on the zoom, so it is notified together with ZoomScale.
                this.zoomScale = value;
                this.NotifyPropertyChanged("ZoomScale");
                this.NotifyPropertyChanged("Padding");
            }
        }

        /// <summary>
        /// Space to the left side of the canvas so that subnetwork ports can be placed outside of the canvas area
        /// </summary>
        public double Padding
        {
            get
            {
                // Uses the first subnetwork port control found on the canvas. Its width divided by
                // the zoom gives the padding. For example, a port 40 wide at zoom 2 gives 20. With
                // no such port, a fixed 50 is returned.
                SimNetworkEditorSubnetworkPort spvm = this.VisualizedElements.FirstOrDefault(t => t is SimNetworkEditorSubnetworkPort) as SimNetworkEditorSubnetworkPort;
                if (spvm != null)
                {
                    return spvm.Width * 1.0 / this.ZoomScale;
                }
                return 50.0;
            }
        }

        /// <summary>
        /// Cache mode to use. If cache is used, a live update isn't possible
        /// </summary>
        public CacheMode CacheMode
        {
            get
            {
                return this.cachemode;
            }
            set
            {
                // Notifies only on a real change, which avoids needless rendering updates when the
                // same mode is set again.
                if (value != this.cachemode)
                {
                    this.cachemode = value;
                    this.NotifyPropertyChanged("CacheMode");
                }
            }
        }

        /// <summary>
        /// Currently selected filter (only one filter can be selected at a time because the same filter may be applied need
        /// for different filter items
        /// </summary>
        public BaseFilterItemVM SelectedFilter
        {
            get
            {
                return this.selectedFilter;
            }
            set
            {
                // Raises a change on every assignment, even when the value is unchanged.
                this.selectedFilter = value;
                this.NotifyPropertyChanged("SelectedFilter");
            }
        }

        /// <summary>
        /// All filters which will be applied
        /// </summary>
        public List<IFilter> ActiveFilters { get; set; } = new List<IFilter>();

        /// <summary>
        /// Props to display in filter dropdown menu
        /// </summary>
        public List<BaseFilterItemVM> Filters
        {
            get
            {
                return this.filters;
            }
            private set
            {
                this.filters = value;
                this.NotifyPropertyChanged("Filters");
            }
        }

        /// <summary>
        /// Thickness of connectors to be displayed
        /// </summary>
        public double StrokeThickness
        {
            get
            {
                return strokeThickness;
            }
            set
            {
                // The value is also written to the application settings. The constructor reads it
                // from there, so new editors start with the last thickness used.
                this.strokeThickness = value;

                ComponentBuilder.Settings.AppSettings.Instance.StrokeThickness = value;
                this.NotifyPropertyChanged("StrokeThickness");
            }
        }

        /// <summary>
        /// Current mouse position on screen
        /// </summary>
        public Point MousePosition { get; set; }

        /// <summary>
        /// Mouse position on screen when opening the context menu on canvas (to use when adding blocks/subnetworks)
        /// </summary>
        public Point MousePositionOnContextMenuOpen { get; set; }

        /// <summary>
        /// Drag operation that is currently being performed on this network editor canvas.
        /// Set to <see langword="null"/> whenever no ongoing drag operations are performed
        /// </summary>
        public BaseDragOperation DragOperation
        {
            get
            {
                return this.dragOperation;
            }
            set
            {
                // Assigning the same operation again does nothing.
                if (value != this.dragOperation)
                {
                    this.dragOperation = value;
                    // Clearing the drag restores the bitmap cache. Setting a drag turns caching
                    // off so the canvas renders live while elements move.
                    if (value == null)
                        this.CacheMode = cache;
                    else
                        this.CacheMode = null;
                }
            }
        }

        /// <summary>
        /// Services provider of the application
        /// </summary>
        public IServicesProvider ServicesProvider { get; }

        /// <summary>
        /// Command used to add a new <see cref="SimNetworkBlock"/>
        /// </summary>
        public ICommand AddSimNetworkBlockCommand { get; }

        /// <summary>
        /// Command used to add a new <see cref="SimNetwork"/>
        /// </summary>
        public ICommand AddSimNetworkCommand { get; }

        /// <summary>
        /// Gets the command that is used to add a new block to the active network
        /// </summary>
        public LCommand AddBlockCommand { get; }

        /// <summary>
        /// Gets the command that is used to add a new sub network to the active network
        /// </summary>
        public LCommand AddSubnetworkCommand { get; }

        /// <summary>
        /// Gets the command that is used to remove the selected elements
        /// </summary>
        public LCommand RemoveCommand { get; }

        /// <summary>
        /// Gets the command to copy the selected element into the clipboard
        /// </summary>
        public LCommand CopyCommand { get; }

        /// <summary>
        /// Gets the command that stores the selected blocks and subnetworks as a cut. Pasting them
        /// moves the originals by the mouse offset instead of cloning them.
        /// </summary>
        public LCommand CutCommand { get; }

        /// <summary>
        /// Gets the command used to paste a network elements inside the clipboard into the network editor.
        /// </summary>
        public LCommand PasteCommand { get; }

        /// <summary>
        /// Gets the command that is used to go up in the network hierarchy.
        /// If the current network has a parent, the parent is made active; otherwise nothing happens.
        /// </summary>
        public LCommand GoUpInNetworkTreeCommand { get; }
        /// <summary>
        /// Gets the command that shifts all content to the top left corner and then shrinks or
        /// grows the canvas to fit it.
        /// </summary>
        public LCommand CanvasFitToContentCommand { get; }

        /// <summary>
        /// The network passed in must not be null: the title is built from its name, and the
        /// Network setter only builds the canvas for a non-null value.
        /// </summary>
        public SimNetworkEditorWidgetVM(IServicesProvider servicesProvider, SimNetwork network, MainWindowVM mainWindowVM)
            : base("EditSimNetwork", servicesProvider)
        {
            // Must exist before Network is assigned, because the Network setter fills this
            // collection through UpdateElements.
            this.VisualizedElements = new ObservableCollection<BaseNetworkVisualizedElement>();
            // The widget starts in cached rendering mode.
            this.CacheMode = this.cache;

            this.MainWindowVM = mainWindowVM;

            this.ServicesProvider = servicesProvider;
            // Triggers UpdateElements and attaches the network's event handlers.
            this.Network = network;

            this.Title = string.Format(SIMULTAN.Lang.CM_SIMNW_WIDGET_TITLE,this.Network.Name);

            // Goes through the property setter, which writes the same value back to the settings.
            this.StrokeThickness = ComponentBuilder.Settings.AppSettings.Instance.StrokeThickness;
            this.GoUpInNetworkTreeCommand = new LCommand(x => { this.OnGoUpInNetworkTreeCommand(); },
                x => this.OnGoUpInNetworkTreeCommand_CanExecute());

            this.RemoveCommand = new LCommand(
                x => { this.OnRemoveCommand(); },
                x => this.OnRemoveCommand_CanExecute());

            // This command places the new block at the context menu position. AddBlockCommand
            // places it at the origin and selects it.
            AddSimNetworkBlockCommand = new LCommand(o => OnAddSimNetworkBlock(), o => { return true; });
            this.AddBlockCommand = new LCommand(x => { this.OnAddBlockCommand(); },
                x => this.OnAddBlockCommand_CanExecute());
            this.AddSubnetworkCommand = new LCommand(x => { this.OnAddSubnetworkCommand(); },
                x => this.OnOnAddSubnetworkCommand_CanExecute());
            AddSimNetworkCommand = new LCommand(o => this.OnAddSimNetworkCommand(), o => this.OnAddSimNetworkCommand_CanExecute());

            // Copy and cut are always executable. When nothing suitable is selected,
            // PopulateICopyPasteService simply stores nothing.
            CopyCommand = new LCommand(o => OnCopyCommand(o), o => true);
            CutCommand = new LCommand(o => OnCutCommand(), o => true);
            // Paste is only enabled while the copy-paste service holds canvas elements. Copy and
            // cut call RaiseExecuteChanged on it.
            PasteCommand = new LCommand(o => OnPasteCommand(), o => OnPasteCommand_CanExecute());

            this.CanvasFitToContentCommand = new LCommand(o => OnCanvasFitToContentCommand(), o => true);

            // The temporary line is added after the first UpdateElements, which clears the
            // collection, so it survives the initial build.
            this.VisualizedElements.Add(new SimNetworkEditorTemporalLine(new Point(0, 0), new Point(0, 0), this));
            // Builds the filter list from the blocks of the network that was just assigned.
            this.UpdateFilters();
        }


        /// <summary>
        /// Called when all network elements should be updated
        /// </summary>
        public void UpdateElements()
        {
            // Selection is cleared first, because the visual elements it refers to are about to be
            // disposed.
            this.selectedElements.Clear();
            this.selectedNetworkElements.Clear();
            // Clears the property editor, since its groups wrap elements of the canvas being
            // rebuilt.
            this.PropertyGroups = null;
            this.VisualizedElements.ForEach(x => x.Dispose());
            this.VisualizedElements.Clear();

            // Blocks and subnetworks are created before ports and connectors, because
            // AddConnectorControl looks up port controls among the visual elements already added.
            foreach (var item in this.Network.ContainedElements)
            {
                if (item is SimNetworkBlock block)
                {
                    this.AddBlockToEditor(block);
                }

                if (item is SimNetwork network)
                {
                    this.AddSubnetworkToEditor(network);
                }
            }

            // Ports of the viewed network are shown as separate edge controls. The ports of blocks
            // and subnetworks belong to those element controls instead.
            foreach (var item in this.Network.Ports)
            {
                this.AddSubnetworkPortsToEditor(item);
            }

            // Connectors come last, so both of their end ports already have controls to attach to.
            foreach (var item in this.Network.ContainedConnectors)
            {
                AddConnectorControl(item);
            }
            // Only expand on update
            SetCanvasSize(this.VisualizedElements, onlyExpand: true);
            //Update notify
            this.NotifyPropertyChanged("VisualizedElements");
        }

        #region PropertyView generation

        /// <summary>
        /// Block and port descriptors receive the element's component instance, so instance
        /// parameters are listed. Network and connector descriptors receive null and show only
        /// their view model properties.
        /// </summary>
        private object PropertyVMFromBlock(SimNetworkBlock block)
        {
            // Every property of the block view model is wrapped in a
            // BaseSimNetworkElementPropertyDescriptor. The creator ignores the value argument.
            return new BaseSimNetworkElementTypeDescriptor<SimNetworkBlockPropertyVM>(new SimNetworkBlockPropertyVM(block, this), (prop, value) =>
            {
                return new BaseSimNetworkElementPropertyDescriptor(prop);
            }, block.ComponentInstance, this.MainWindowVM, this);
        }
        private object PropertyVMFromSimNetwork(SimNetwork network)
        {
            return new BaseSimNetworkElementTypeDescriptor<SimNetworkPropertyVM>(new SimNetworkPropertyVM(network, this), (prop, val) =>
            {
                return new BaseSimNetworkElementPropertyDescriptor(prop);
            }, null, this.MainWindowVM, this);
        }
        private object PropertyVMFromPort(SimNetworkPort port)
        {
            return new BaseSimNetworkElementTypeDescriptor<SimNetworkPortPropertyVM>(new SimNetworkPortPropertyVM(port, this), (prop, val) =>
            {
                return new BaseSimNetworkElementPropertyDescriptor(prop);
            }, port.ComponentInstance, this.MainWindowVM, this);
        }
        private object PropertyVMFromConnector(SimNetworkConnector connector)
        {
            return new BaseSimNetworkElementTypeDescriptor<SimNetworkConnectorPropertyVM>(new SimNetworkConnectorPropertyVM(connector, this), (prop, val) =>
            {
                return new BaseSimNetworkElementPropertyDescriptor(prop);
            }, null, this.MainWindowVM, this);
        }


        #endregion

        /// <summary>
        /// Called when WVM is closed by user
        /// </summary>
        public override void OnClosing()
        {
            // Visual elements are disposed and network handlers are removed, so the model stops
            // updating a closed widget.
            base.OnClosing();

            foreach (var e in this.VisualizedElements)
                e.Dispose();
            this.DetachEvents();

            this.SelectedFilter = null;
            this.ActiveFilters = null;
            // Each filter item is disposed before the list is dropped. Filters is set to null
            // afterwards, so nothing may use the filter list after closing.
            this.Filters.ForEach(x => x.Dispose());
            this.Filters = null;
        }

        /// <summary>
        /// Attaches to all necessary events which are raised by the network
        /// </summary>
        private void AttachEvents()
        {
            //Connect to Network changed events
            this.Network.PropertyChanged += Network_PropertyChanged;
            // Each handler attached here has a matching removal in DetachEvents. The two lists
            // must stay in step.
            this.Network.ContainedElements.CollectionChanged += ContainedElements_CollectionChanged;
            this.Network.ContainedConnectors.CollectionChanged += ContainedConnectors_CollectionChanged;
            this.Network.Ports.CollectionChanged += Ports_CollectionChanged;
            this.Network.AssociationChanged += Network_AssociationChanged;
        }

        /// <summary>
        /// Detaches all necessary events which are raised by the network
        /// </summary>
        private void DetachEvents()
        {
            // Removes exactly the handlers that AttachEvents added.
            this.Network.PropertyChanged -= Network_PropertyChanged;
            this.Network.ContainedElements.CollectionChanged -= ContainedElements_CollectionChanged;
            this.Network.ContainedConnectors.CollectionChanged -= ContainedConnectors_CollectionChanged;
            this.Network.Ports.CollectionChanged -= Ports_CollectionChanged;
            this.Network.AssociationChanged -= Network_AssociationChanged;
        }

        #region Filters

        /// <summary>
        /// The filter item itself adds or removes its filter according to its checked state. Then
        /// ActiveFilters is notified and every visual element recomputes its visibility against the
        /// new filter set.
        /// </summary>
        internal void HandleFilterChange(BaseFilterItemVM filterVM)
        {
            // remove or add the filter
            if (filterVM.IsChecked)
                filterVM.AddFilter();
            else
                filterVM.RemoveFilter();

            // update the filter collection
            this.NotifyPropertyChanged(nameof(this.ActiveFilters));

            // update the visualized elements based on the filters
            this.VisualizedElements.ForEach(t => t.UpdateVisibility(this.ActiveFilters));
        }

        #endregion

        #region Network Event Handler

        private void Network_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a name change matters here. It keeps the widget title in line with the
            // network's name.
            if (e.PropertyName == "Name")
            {
                this.Title = string.Format(SIMULTAN.Lang.CM_SIMNW_WIDGET_TITLE, this.network.Name);
            }
        }

        private void Ports_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var action = e.Action;
            // Only Add and Remove are handled. Reset, Replace and Move raise
            // NotSupportedException.
            switch (action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    // Only SimNetworkPort items in the change are handled. Each new port of the
                    // viewed network gets its own edge control.
                    foreach (var item in e.NewItems.OfType<SimNetworkPort>())
                    {
                        AddSubnetworkPortsToEditor(item);
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems.OfType<SimNetworkPort>())
                    {
                        RemoveControl(item);
                    }
                    break;
                default:
                    throw new NotSupportedException("Operation not supported");
            }
        }

        private void Network_AssociationChanged(object sender, IEnumerable<BaseSimNetworkElement> elements)
        {
            // The property editor is rebuilt only when at least one element whose association
            // changed is currently selected.
            if (elements.Intersect(this.SelectedNetworkElements).Any())
                UpdatePropertyEditor();
        }

        private void ContainedConnectors_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var action = e.Action;
            switch (action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    // Items that are not SimNetworkConnector are skipped.
                    foreach (var item in e.NewItems)
                    {
                        var connector = item as SimNetworkConnector;
                        if (connector != null)
                        {
                            AddConnectorControl(connector);
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        var connector = item as SimNetworkConnector;
                        if (connector != null)
                        {
                            // Caching is turned off while the connector control is removed and
                            // then set back to the bitmap cache.
                            this.CacheMode = null;
                            RemoveConnectorControl(connector);
                            this.CacheMode = cache;
                        }
                    }
                    break;
                default:
                    throw new NotSupportedException("Operation not supported");
            }
        }

        private void ContainedElements_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var action = e.Action;
            switch (action)
            {
                // Items are tested separately for block and subnetwork, and each kind gets its own
                // control type.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        var block = item as SimNetworkBlock;
                        if (block != null)
                        {
                            AddBlockToEditor(block);
                        }

                        var subnetwork = item as SimNetwork;
                        if (subnetwork != null)
                        {
                            AddSubnetworkToEditor(subnetwork);
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    // Removal works for any network element, because RemoveControl matches a
                    // control by its NetworkElement.
                    foreach (var item in e.OldItems.OfType<ISimNetworkElement>())
                    {
                        RemoveControl(item);
                    }
                    break;
                default:
                    throw new NotSupportedException("Operation not supported");
            }
        }

        #endregion
        #region Element Handling

        /// <summary>
        /// Finds the extent of the given blocks and connector points, starting from a minimum of
        /// 2000 by 1000. A block counts to its right edge and to its top plus twice its height. For
        /// example, a block at (1900, 300) with width 200 and height 100 raises x to 2100, while y
        /// stays 1000 because 300 + 200 = 500. With onlyExpand set, the canvas only grows.
        /// Otherwise it is also shrunk to the computed size.
        /// </summary>
        internal void SetCanvasSize(IEnumerable<BaseNetworkVisualizedElement> elements, bool onlyExpand = true)
        {
            double x = 2000;
            double y = 1000;

            double minX = 0;
            double minY = 0;

            foreach (var e in elements)
            {
                var block = e as BaseNetworkEditorBlockElement;
                if (block != null)
                {
                    if (block.Position.X + block.Width > x)
                    {
                        x = block.Position.X + block.Width;
                    }
                    if (block.Position.Y + block.Height * 2 > y)
                    {
                        y = block.Position.Y + block.Height * 2;
                    }

                    if(block.Position.X < minX)
                    {
                        minX = block.Position.X;
                    }
                    if(block.Position.Y < minY)
                    {
                        minY = block.Position.Y;
                    }
                }

                var connector = e as SimNetworkEditorConnector;
                if (connector != null)
                {
                    // Each connector's points are processed as screen Points.
                    var points = connector.Points as IEnumerable<Point>;
                    //Last 2 points in polyline are pointing from dummy port outside the canvas towards the actual port -> Size independent
                    //Self connected networks have dummy ports (input/output) on both ends and therefor the connector end points are not
                    //on the subnetwork port itself, but on the dummy ones. This results in a drawing up to the 4th last point needed.
                    if (connector.EndPortVM is SimNetworkEditorSubnetworkPort)
                    {
                        // SkipLast and Skip drop two points at each end attached to a
                        // viewed-network port. A connector between two such ports therefore loses
                        // four points.
                        points = points.SkipLast(2);
                    }
                    if (connector.StartPortVM is SimNetworkEditorSubnetworkPort)
                    {
                        points = points.Skip(2);
                    }

                    foreach (Point p in points)
                    {
                        if (p.X > x)
                        {
                            x = p.X;
                        }
                        if (p.Y > y)
                        {
                            y = p.Y;
                        }

                        if (p.X < minX)
                        {
                            minX = p.X;
                        }
                        if (p.Y < minY)
                        {
                            minY = p.Y;
                        }
                    }
                }
            }


            // Growth is applied as a delta. For example, a canvas 2000 wide that needs 2100 grows
            // by 100, and the edge port controls move by that amount.
            if (x > this.CanvasWidth)
            {
                var delta = x - this.CanvasWidth;
                this.CanvasWidth = x;
                // Reposition ports so that they match the new position on the canvas
                RepositionNetworkElements(delta, 0, this.VisualizedElements.OfType<SimNetworkEditorSubnetworkPort>());
            }
            else if (!onlyExpand)
            {
                this.CanvasWidth = x;
            }

            if (y > this.CanvasHeight)
            {
                var delta = y - this.CanvasHeight;
                this.CanvasHeight = y;
                // Reposition ports so that they match the new position on the canvas
                RepositionNetworkElements(0, delta, this.VisualizedElements.OfType<SimNetworkEditorSubnetworkPort>());
            }
            else if (!onlyExpand)
            {
                this.CanvasHeight = y;
            }


            // Content left of zero is handled by widening the canvas by the overhang and shifting
            // elements right by the same amount. For example, minX of -30 adds 30 to the width and
            // moves elements by +30.
            if(minX < 0)
            {
                // shift elements to the right and extend clipping rectangle so that ports are displayed outside of the clipping zone

                this.CanvasWidth -= minX;

                // Move all elements, exlcude ports
                this.RepositionNetworkElements(-minX, 0, this.VisualizedElements.Except(elements));
            }
            if(minY < 0)
            {
                // shift elements down and extend clipping rectangle so that ports are displayed outside of the clipping zone
                
                this.CanvasHeight -= minY;

                // Move all elements, exlcude ports
                this.RepositionNetworkElements(0, -minY, this.VisualizedElements.Except(elements));
            }

            // Padding depends on the edge port controls, which may have moved, so it is notified
            // once at the end.
            this.NotifyPropertyChanged("Padding");
        }

        private void AddSubnetworkPortsToEditor(SimNetworkPort port)
        {
            SimNetworkEditorSubnetworkPort portPc = new SimNetworkEditorSubnetworkPort(this, port);
            this.VisualizedElements.Add(portPc);
            // Each new control immediately applies the active filters, so hidden categories stay
            // hidden after an add.
            portPc.UpdateVisibility(this.ActiveFilters);
        }

        private void AddSubnetworkToEditor(SimNetwork network)
        {
            SimNetworkEditorSubnetwork subnetworkControl = new SimNetworkEditorSubnetwork(this, network);
            this.VisualizedElements.Add(subnetworkControl);
            subnetworkControl.UpdateVisibility(this.ActiveFilters);
        }

        private void AddBlockToEditor(SimNetworkBlock block)
        {
            SimNetworkEditorBlock blockControl = new SimNetworkEditorBlock(this, block);
            this.VisualizedElements.Add(blockControl);
            blockControl.UpdateVisibility(this.ActiveFilters);
        }


        /// <summary>
        /// Adds a new connector to the canvas
        /// </summary>
        private SimNetworkEditorConnector AddConnectorControl(SimNetworkConnector connector)
        {
            BaseNetworkEditorPort sourcePort = null;
            BaseNetworkEditorPort targetPort = null;

            // The source control is searched among block-like controls whose element owns the
            // source port. If none is found, the source is a port of the viewed network and is
            // looked up among the edge port controls.
            var parentControlSource =
                (BaseNetworkEditorBlockElement)this.VisualizedElements.FirstOrDefault(t => t is BaseNetworkEditorBlockElement b && b.BlockElement == connector.Source.ParentNetworkElement);

            if (parentControlSource != null)
            {
                sourcePort = parentControlSource.Ports.FirstOrDefault(pc => pc.Port == connector.Source);
            }
            else
            {
                sourcePort = this.VisualizedElements.FirstOrDefault(t => t is SimNetworkEditorSubnetworkPort m && m.Port == connector.Source) as SimNetworkEditorSubnetworkPort;
            }


            // The target end is resolved in the same way as the source end.
            var parentControlTarget =
                (BaseNetworkEditorBlockElement)this.VisualizedElements.FirstOrDefault(t => t is BaseNetworkEditorBlockElement b && b.BlockElement == connector.Target.ParentNetworkElement);
            if (parentControlTarget != null)
            {
                targetPort = parentControlTarget.Ports.FirstOrDefault(pc => pc.Port == connector.Target);
            }
            else
            {
                targetPort = this.VisualizedElements.FirstOrDefault(t => t is SimNetworkEditorSubnetworkPort m && m.Port == connector.Target) as SimNetworkEditorSubnetworkPort;
            }

            // If an end has no matching control, null is passed for that port.
            SimNetworkEditorConnector connectorVm = new SimNetworkEditorConnector(this, connector, sourcePort, targetPort, this.StrokeThickness);

            this.VisualizedElements.Add(connectorVm);
            connectorVm.UpdateVisibility(this.ActiveFilters);
            return connectorVm;
        }

        /// <summary>
        /// Removes a connector from the canvas
        /// </summary>
        private void RemoveConnectorControl(SimNetworkConnector connector)
        {
            // The control is matched by its start and end ports rather than by the connector
            // reference.
            var toDelete = this.VisualizedElements.FirstOrDefault(e =>
                e is SimNetworkEditorConnector simNetworkConnector
                     && simNetworkConnector.StartPortVM.Port == connector.Source
                     && simNetworkConnector.EndPortVM.Port == connector.Target);

            // Deselected before removal, so neither selection list keeps an element that is no
            // longer on the canvas.
            DeselectElement(toDelete);
            this.VisualizedElements.Remove(toDelete);

            toDelete?.Dispose();
        }

        /// <summary>
        /// Removes an element from the canvas
        /// </summary>
        private void RemoveControl(ISimNetworkElement element)
        {
            this.CacheMode = null;
            // Matched by reference to the model element. Caching stays off until the control has
            // been removed and disposed.
            var toDelete = this.VisualizedElements.FirstOrDefault(x => x.NetworkElement == element);

            DeselectElement(toDelete);
            this.VisualizedElements.Remove(toDelete);
            toDelete.Dispose();
            this.CacheMode = cache;
        }

        /// <summary>
        /// Called when canvas should shift to top left to simulate scrolling like behaviour
        /// </summary>
        /// <param name="deltaX">Current x-position deviation from top left corner</param>
        /// <param name="deltaY">Current y-position deviation from top left corner</param>
        /// <param name="elementsToReposition">Collection of network elements to reposition</param>
        private void RepositionNetworkElements(double deltaX, double deltaY, IEnumerable<BaseNetworkVisualizedElement> elementsToReposition)
        {
            // Blocks and connectors are moved by changing their model data. Edge port controls
            // only recompute their position from the canvas. For example, a delta of (10, 0) moves
            // a block at (5, 5) to (15, 5) and moves each connector point 10 to the right.
            foreach (var element in elementsToReposition)
            {
                var block = element as BaseNetworkEditorBlockElement;
                if (block != null)
                {
                    // The model position is set, so the move is kept in the network and not only
                    // in the view.
                    block.BlockElement.Position = new SIMULTAN.Data.SimMath.SimPoint(block.Position.X + deltaX, block.Position.Y + deltaY);
                    continue;
                }

                var connector = element as SimNetworkEditorConnector;
                if (connector != null)
                {
                    // Points are replaced one at a time by index, each shifted by the same delta.
                    for (int i = 0; i < connector.Connector.Points.Count; i++)
                    {
                        connector.Connector.Points[i] =
                            new SIMULTAN.Data.SimMath.SimPoint(
                                connector.Connector.Points[i].X + deltaX,
                                connector.Connector.Points[i].Y + deltaY);
                    }

                    continue;
                }

                var port = element as SimNetworkEditorSubnetworkPort;
                if (port != null)
                {
                    port.InvalidatePosition();
                    continue;
                }
            }
        }

        internal void UpdateFilters()
        {
            List<BaseFilterItemVM> filters = new List<BaseFilterItemVM>();

            // Collects the distinct slot taxonomy entries used by the components of blocks that
            // have an instance. These become the entries offered by the taxonomy filter.
            List<SimTaxonomyEntry> slotsToTrack =
                this.Network.ContainedElements.OfType<SimNetworkBlock>()
                .Where(t => t.ComponentInstance != null)
                .SelectMany(c => c.ComponentInstance.Component.Slots).Select(t=>t.Target).Distinct().ToList();

            ShowAllFilterItemVM showAllFilterItemVM = new ShowAllFilterItemVM(this);
            filters.Add(showAllFilterItemVM);

            filters.Add(new ShowEmptyBlocksFilterItemVM(this));
            filters.Add(new ShowSubnetworksFilterItemVM(this));
            filters.Add(new ShowAllTaxEntriesFilterItemVM(this, slotsToTrack));

            this.Filters = filters;
            // The show-all filter is selected and then checked, after the list has been assigned.
            this.SelectedFilter = showAllFilterItemVM;

            showAllFilterItemVM.IsChecked = true;
        }

        /// <summary>
        /// Called inside the view. Notifies the VM that a mouse move event occured.
        /// If the mouse is currently being dragged on screen, the dragging is initialized. 
        /// If the mouse is currently dragged on screen, it handles all movements.
        /// </summary>
        /// <param name="sender">Sending item</param>
        /// <param name="e">Mouse event arguments</param>
        /// <param name="dispatcher">Dispatcher which contains the view</param>
        internal void PART_Value_ItemsControl_PreviewMouseMove(object sender, MouseEventArgs e, Dispatcher dispatcher, Point mousePosition)
        {
            // The event is always marked handled, whether or not a drag is running.
            e.Handled = true;
            if (this.DragOperation != null)
            {
                // Dispatcher processing is disabled while the drag handles the move, and
                // re-enabled when the using block ends.
                using (DispatcherProcessingDisabled dispatcherDisabled = dispatcher.DisableProcessing())
                {
                    this.DragOperation.HandleMouseMove(sender, e, dispatcher, mousePosition);
                }
            }
            // Stored after the drag step. Paste later reads this position to compute its offset.
            this.MousePosition = mousePosition;
        }

        /// <summary>
        /// Called inside the view. Notifies the VM that a mouse down event occured.
        /// Handles the pressing of the left mouse button inside the view
        /// </summary>
        /// <param name="sender">Sending item</param>
        /// <param name="e">Mouse button event arguments</param>
        internal void PART_Value_ItemsControl_MouseDown(object sender, MouseButtonEventArgs e, Point mousePosition)
        {
            var element = e.OriginalSource as FrameworkElement;
            if (element != null)
            {
                // The element's view model is found through the DataContext of the clicked
                // framework element. Clicks on elements without such a view model are ignored.
                var vm = element.DataContext as BaseNetworkVisualizedElement;
                vm?.HandleMouseDown(sender, e, mousePosition);
            }
        }

        /// <summary>
        /// Called inside the view. Notifies the VM that a mouse up event occured.
        /// Handles the finishing item movement drag event
        /// </summary>
        /// <param name="sender">Sending item</param>
        /// <param name="e">Mouse button event arguments</param>
        internal void PART_Value_ItemsControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // While a control point is being positioned, a mouse up on the canvas must not clear
            // the selection.
            if (this.DragOperation is not ControlPointPositioningDragOperation)
            {
                //If source of the event is the canvas or the border
                if (e.OriginalSource is ZoomCanvas || e.OriginalSource is Border)
                {
                    // Only a release directly on the zoom canvas or a border counts as a click on
                    // empty space.
                    this.DeselectAllElements();
                }
            }

            if (this.DragOperation != null)
            {
                this.DragOperation.HandleMouseUp(sender, e);
                // Bindings to VisualizedElements are refreshed after a drag finishes, since the
                // drag may have moved elements.
                NotifyPropertyChanged("VisualizedElements");
            }

            // Always cleared, which also restores the bitmap cache through the DragOperation
            // setter.
            this.DragOperation = null;
        }

        private void OnAddBlockCommand()
        {
            string blockName = SIMULTAN.Lang.SIMNW_NEWBLOCK_NAME;
            // The name suffix comes from the number of existing blocks, not from the existing
            // names. For example, with two blocks present the new one is named using the collision
            // format with 2; with none, the plain default name is used.
            var blockCount = this.Network.ContainedElements.Where(c => c is SimNetworkBlock).Count();
            if (blockCount > 0)
                blockName = string.Format(SIMULTAN.Lang.SIMNW_NEWBLOCK_NAME_COLLISION, blockCount);

            SimNetworkBlock newblock = new SimNetworkBlock(blockName, new SIMULTAN.Data.SimMath.SimPoint(0, 0));
            this.Network.ContainedElements.Add(newblock);
            // Selecting by model element works here because the collection change handler has
            // already created the control.
            this.SelectElement(newblock);
        }

        private bool OnAddBlockCommand_CanExecute()
        {
            return true;
        }

        private void OnAddSubnetworkCommand()
        {
            string networkName = SIMULTAN.Lang.SIMNW_SIMNETWORK_NAME;
            // Counts subnetworks in the same way as blocks to choose the name. The new subnetwork
            // is placed at the origin and is not selected.
            var networkCount = this.Network.ContainedElements.Where(c => c is SimNetwork).Count();
            if (networkCount > 0)
                networkName = string.Format(SIMULTAN.Lang.SIMNW_SIMNETWORK_NAME_COLLISION,networkCount);

            SimNetwork newnetwork = new SimNetwork(networkName, new SIMULTAN.Data.SimMath.SimPoint(0, 0));
            this.Network.ContainedElements.Add(newnetwork);
        }

        private bool OnOnAddSubnetworkCommand_CanExecute()
        {
            return true;
        }

        private void OnRemoveCommand()
        {
            // A snapshot is taken first, because removing elements runs handlers that deselect
            // them and so change the selection while it is being enumerated.
            foreach (var item in this.SelectedNetworkElements.ToList())
            {
                if (item is SimNetwork network)
                {
                    // A network without a parent is left in place.
                    if(network.ParentNetwork != null)
                    network.ParentNetwork.ContainedElements.Remove(network);
                }

                if (item is SimNetworkBlock block)
                {
                    block.ParentNetwork.ContainedElements.Remove(block);
                }

                if (item is SimNetworkPort pp)
                {
                    // Ports are removed from whichever element owns them.
                    pp.ParentNetworkElement.Ports.Remove(pp);
                }

                if (item is SimNetworkConnector conn)
                {
                    conn.ParentNetwork.ContainedConnectors.Remove(conn);
                }
            }
        }

        private bool OnRemoveCommand_CanExecute()
        {
            // Enabled only while something is selected. UpdatePropertyEditor refreshes this state
            // on each selection change.
            return this.SelectedNetworkElements.Any();
        }

        private void OnGoUpInNetworkTreeCommand()
        {
            // Goes through the Network setter, which detaches from the current network and
            // rebuilds the canvas for the parent.
            Network = this.Network.ParentNetwork;
        }

        private bool OnGoUpInNetworkTreeCommand_CanExecute()
        {
            // The root network has no parent, so the command is disabled there.
            if (this.Network.ParentNetwork != null)
                return true;

            return false;
        }

        private void OnPasteCommand()
        {
            var copyPasteService = this.ServicesProvider.GetService<SIMULTAN.UI.Services.ICopyPasteService>();
            // find the first position vector on the clipboard
            var startPos = copyPasteService.DataObject
                .ToList()
                .FirstOrDefault(x => x is Point);
            // delta vector between start and end positions of the copy/cut operation
            var posDeltaVector = this.MousePosition - (Point)startPos;

            // If the elements were copied
            if (copyPasteService.Operation == SIMULTAN.UI.Services.CopyCutType.Copy)
            {
                var toPaste = copyPasteService.DataObject as List<Object>;

                if (toPaste != null)
                {

                    // Maps the ids of original ports to the ids of their clones. This map is used
                    // to rebuild connectors between the cloned elements.
                    Dictionary<SimId, SimId> portPairs = new Dictionary<SimId, SimId>();
                    List<SimNetworkConnector> connectors = new List<SimNetworkConnector>();
                    foreach (var item in toPaste)
                    {
                        var block = item as SimNetworkEditorBlock;
                        if (block != null)
                        {
                            // bypass access check because the cloned components are going to be added to the component collection anyway
                            using (var allowAll = AccessCheckingDisabler.Disable(this.Network.Factory.ProjectData.Components))
                            {
                                var clone = block.Block.Clone(Network);

                                // Item2 of the clone result gives the port id pairs that are
                                // merged into portPairs.
                                clone.Item2.ToList().ForEach(x =>
                                {
                                    portPairs.Add(x.Key, x.Value);
                                });

                                clone.Item1.Position = new SIMULTAN.Data.SimMath.SimPoint(block.Block.Position.X + posDeltaVector.X, block.Block.Position.Y + posDeltaVector.Y);

                                // Connectors are collected from the original ports, so a connector
                                // between two copied elements is collected from both of its ends.
                                connectors.AddRange(block.Block.Ports.SelectMany(t => t.Connectors));
                            }
                        }

                        var network = item as SimNetworkEditorSubnetwork;
                        if (network != null)
                        {
                            // Subnetworks are cloned under their current name into the viewed
                            // network, and their port pairs are merged in the same way as for
                            // blocks.
                            var clone = network.Network.Clone(network.Network.Name, null, this.Network, null);

                            clone.Item2.ToList().ForEach(x =>
                            {
                                portPairs.Add(x.Key, x.Value);
                            });

                            clone.Item1.Position = new SIMULTAN.Data.SimMath.SimPoint(network.Position.X + posDeltaVector.X, network.Position.Y + posDeltaVector.Y);

                            connectors.AddRange(network.Network.Ports.SelectMany(t => t.Connectors));
                        }

                    }

                    // Distinct removes duplicates gathered from both ends. Only connectors in the
                    // viewed network whose source and target were both cloned are recreated.
                    // Connectors leading to elements that were not copied are dropped.
                    foreach (var connector in connectors.Distinct())
                    {
                        if (connector.ParentNetwork == this.Network)
                        {
                            if (portPairs.TryGetValue(connector.Source.Id, out SimId sourceId) && portPairs.TryGetValue(connector.Target.Id, out SimId targetId))
                            {
                                // The cloned ports are looked up by id, and a new connector is
                                // built between them that copies the original's color, name and
                                // description.
                                var source = this.Network.Factory.ProjectData.IdGenerator.GetById<SimNetworkPort>(sourceId);
                                var target = this.Network.Factory.ProjectData.IdGenerator.GetById<SimNetworkPort>(targetId);

                                var conn = new SimNetworkConnector(source, target);
                                conn.Color = connector.Color;
                                conn.Name = connector.Name;
                                conn.Description = connector.Description;
                                connector.ParentNetwork.ContainedConnectors.Add(conn);
                            }
                        }
                    }
                }

            }
            // If the elements were cut
            else if (copyPasteService.Operation == SIMULTAN.UI.Services.CopyCutType.Cut)
            {
                // Check if the operation is empty (drag/drop within the same network editor) and move the selected element
                var toPaste = copyPasteService.DataObject as List<Object>;

                if (toPaste != null)
                {
                    foreach (var item in toPaste)
                    {
                        var block = item as SimNetworkEditorBlock;
                        if (block != null)
                        {
                            // A cut moves the original elements by the mouse offset instead of
                            // cloning them.
                            block.Block.Position = new SIMULTAN.Data.SimMath.SimPoint(block.Position.X + posDeltaVector.X, block.Position.Y + posDeltaVector.Y);
                        }

                        var network = item as SimNetworkEditorSubnetwork;
                        if (network != null)
                        {
                            network.Network.Position = new SIMULTAN.Data.SimMath.SimPoint(network.Position.X + posDeltaVector.X, network.Position.Y + posDeltaVector.Y);
                        }
                    }
                }
            }
        }

        private bool OnPasteCommand_CanExecute()
        {
            if (this.ServicesProvider == null)
                return false;

            // Requires at least one canvas element in the stored data. A Point alone does not
            // enable paste.
            var copyPasteService = this.ServicesProvider.GetService<ICopyPasteService>();
            if (copyPasteService.DataObject != null)
                if (copyPasteService.DataObject.Any(o => o is BaseNetworkVisualizedElement))
                    return true;

            return false;
        }

        private void OnCutCommand()
        {
            PopulateICopyPasteService(CopyCutType.Cut);
            // Paste availability depends on the new clipboard content, so its CanExecute is
            // refreshed.
            this.PasteCommand.RaiseExecuteChanged();
        }

        private void OnCopyCommand(object x)
        {
            PopulateICopyPasteService(CopyCutType.Copy);
            this.PasteCommand.RaiseExecuteChanged();
        }

        private void PopulateICopyPasteService(CopyCutType operationType)
        {
            var copyPasteService = this.ServicesProvider.GetService<ICopyPasteService>();
            // Data is stored only when a block or subnetwork is selected. Otherwise the service
            // keeps whatever it held before.
            if (this.SelectedElements.Any(t => t is SimNetworkEditorBlock || t is SimNetworkEditorSubnetwork))
            {
                // The position of the first selected block-like element becomes the reference
                // point for the paste offset.
                Point startPos = ((BaseNetworkEditorBlockElement)this.SelectedElements.FirstOrDefault(t => t is BaseNetworkEditorBlockElement)).Position;
                var pasteCollection = new List<object>();
                // All selected elements are stored, including ports or connectors. Paste only acts
                // on block and subnetwork controls.
                pasteCollection.AddRange(this.SelectedElements);
                pasteCollection.Add(startPos);


                copyPasteService.SetData(operationType, pasteCollection);
            }
        }

        private void OnAddSimNetworkBlock()
        {
            string blockName = SIMULTAN.Lang.SIMNW_NEWBLOCK_NAME;
            var blockCount = this.Network.ContainedElements.Where(c => c is SimNetworkBlock).Count();
            if (blockCount > 0)
                blockName = string.Format(SIMULTAN.Lang.SIMNW_NEWBLOCK_NAME_COLLISION, blockCount);

            // The block is placed at the mouse position recorded when the context menu opened.
            SimNetworkBlock newblock = new SimNetworkBlock(blockName, new SIMULTAN.Data.SimMath.SimPoint(MousePositionOnContextMenuOpen.X, MousePositionOnContextMenuOpen.Y));

            this.Network.ContainedElements.Add(newblock);
        }

        private void OnAddSimNetworkCommand()
        {
            string networkName = SIMULTAN.Lang.SIMNW_SIMNETWORK_NAME;
            var networkCount = this.Network.ContainedElements.Where(c => c is SimNetwork).Count();
            if (networkCount > 0)
                networkName = string.Format(SIMULTAN.Lang.SIMNW_SIMNETWORK_NAME_COLLISION, networkCount);

            // The subnetwork is placed at the context menu position and named with the same
            // counting rule as blocks.
            SimNetwork newnetwork = new SimNetwork(networkName, new SIMULTAN.Data.SimMath.SimPoint(MousePositionOnContextMenuOpen.X, MousePositionOnContextMenuOpen.Y));
            this.Network.ContainedElements.Add(newnetwork);
        }

        /// <summary>
        /// CanvasFitToCommand Handler that expands or shrinks the canvas so that it perfectly fits the content in with.
        /// </summary>
        private void OnCanvasFitToContentCommand()
        {
            // define current min/max positions so we can expand the canvas correctly to fit the content

            double xmin = double.NaN;

            // NaN marks that no minimum has been found yet. The first block or connector point
            // seeds both minima.
            double ymin = double.NaN;

            foreach (var e in this.VisualizedElements)
            {
                var block = e as BaseNetworkEditorBlockElement;

                if (block != null)
                {
                    if (double.IsNaN(xmin))
                    {
                        xmin = block.Position.X;
                    }
                    if (double.IsNaN(ymin))
                    {
                        ymin = block.Position.Y;
                    }

                    if (block.Position.X < xmin)
                    {
                        xmin = block.Position.X;
                    }
                    if (block.Position.Y < ymin)
                    {
                        ymin = block.Position.Y;
                    }
                }

                var connector = e as SimNetworkEditorConnector;
                if (connector != null)
                {
                    // Every connector point is checked, including the points at the edge ports.
                    foreach (Point p in connector.Points)
                    {
                        if (double.IsNaN(xmin))
                        {
                            xmin = p.X;
                        }
                        if (double.IsNaN(ymin))
                        {
                            ymin = p.Y;
                        }

                        if (p.X < xmin)
                        {
                            xmin = p.X;
                        }
                        if (p.Y < ymin)
                        {
                            ymin = p.Y;
                        }
                    }
                }
            }

            // Everything is shifted by the negated minimum, so the top-left content lands at zero.
            // For example, a minimum of (150, 80) moves all elements by (-150, -80).
            RepositionNetworkElements(-xmin, -ymin, this.VisualizedElements);

            // update the canvas size
            // block/connector shift and port re locating is handled in SetCanvasSize.

            // first remove additional space, such as the padding that we have kept in the canvas for the hidden/clipped port elements
            SetCanvasSize(this.VisualizedElements, false);
        }

        private bool OnAddSimNetworkCommand_CanExecute()
        {
            return true;
        }

        #endregion

        #region Selection

        /// <summary>
        /// Deselects all elements displayed in canvas
        /// </summary>
        public void DeselectAllElements()
        {
            // Each element's IsSelected flag is cleared before the lists are emptied, so the
            // visuals redraw unselected.
            foreach (var element in this.SelectedElements)
            {
                element.IsSelected = false;
            }
            this.selectedElements.Clear();
            this.selectedNetworkElements.Clear();
            this.UpdatePropertyEditor();
        }

        /// <summary>
        /// Deselects a given element in canvas
        /// </summary>
        /// <param name="element">Visualized element which needs to be deselected</param>
        public void DeselectElement(BaseNetworkVisualizedElement element)
        {
            // The element is removed from both selection lists, and then the property editor is
            // rebuilt without it.
            element.IsSelected = false;

            this.selectedElements.Remove(element);
            this.selectedNetworkElements.Remove(element.NetworkElement);

            NotifyPropertyChanged("SelectedNetworkElements");
            NotifyPropertyChanged("SelectedElements");

            this.UpdatePropertyEditor();
        }

        /// <summary>
        /// Selects a given visual element from canvas
        /// </summary>
        /// <param name="element">Visualized element which needs to be selected</param>
        /// <param name="selectAdditive">If additive is true, the element will be selected in addition to other selected elements</param>
        public void SelectElement(BaseNetworkVisualizedElement element, bool selectAdditive = false)
        {
            // Returns early for an element that is already selected. A non-additive click on a
            // selected element therefore keeps the rest of the selection.
            if (element.IsSelected) return;
            if (!selectAdditive)
            {
                DeselectAllElements();
            }

            element.IsSelected = true;
            // Elements without a network element, or whose element is already listed, do not add a
            // second entry to selectedNetworkElements.
            if (element.NetworkElement != null && !selectedNetworkElements.Contains(element.NetworkElement))
            {
                selectedNetworkElements.Add(element.NetworkElement);
            }
            selectedElements.Add(element);

            // The property editor is rebuilt before the selection properties are notified.
            UpdatePropertyEditor();
            NotifyPropertyChanged("SelectedNetworkElements");
            NotifyPropertyChanged("SelectedElements");
        }

        /// <summary>
        /// Selects a given visual element from canvas
        /// </summary>
        /// <param name="element">Visualized element which needs to be selected</param>
        /// <param name="selectAdditive">If additive is true, the element will be selected in addition to other selected elements</param>
        public void SelectElement(ISimNetworkElement element, bool selectAdditive = false)
        {
            BaseNetworkVisualizedElement vm = null;
            if (element is SimNetworkPort port)
            {
                // A port is found through the control of its owning block or subnetwork. When no
                // matching control exists, vm stays null and nothing is selected.
                vm = ((this.VisualizedElements.FirstOrDefault(x => x.NetworkElement == port.ParentNetworkElement && x is BaseNetworkEditorBlockElement) as BaseNetworkEditorBlockElement)?
                    .Ports.FirstOrDefault(x => x.NetworkElement == port));
            }
            else
            {
                vm = this.VisualizedElements.FirstOrDefault(x => x.NetworkElement == element);
            }

            if (vm != null)
            {
                SelectElement(vm, selectAdditive);
            }
        }

        internal void UpdatePropertyEditor()
        {
            // The selection is split by element type, and each non-empty type gets its own
            // property group.
            var blocks = this.SelectedNetworkElements.Where(x => x is SimNetworkBlock);
            var ports = this.SelectedNetworkElements.Where(x => x is SimNetworkPort);
            var network = this.SelectedNetworkElements.Where(x => x is SimNetwork);
            var connectors = this.SelectedNetworkElements.Where(x => x is SimNetworkConnector);

            List<PropertyItemsGroup> propGroups = new List<PropertyItemsGroup>();
            if (blocks.Count() > 0)
            {
                string title = "";
                // One element uses the singular title. Several use the plural format with the
                // count, for example three blocks give the plural title formatted with 3.
                if (blocks.Count() == 1)
                {
                    title = string.Format(SIMULTAN.Lang.CM_SIMNW_PROPERTYEDITOR_BLOCK_SINGULAR);
                }
                else if (blocks.Count() > 1)
                {
                    title = string.Format(SIMULTAN.Lang.CM_SIMNW_PROPERTYEDITOR_BLOCK_MULTIPLE, blocks.Count());
                }
                // A new type descriptor is created for each selected block. Those view models are
                // not reused between selection changes.
                PropertyItemsGroup blockProps = new PropertyItemsGroup(title, "simnwblockgroup", blocks.Select(x => PropertyVMFromBlock(x as SimNetworkBlock)));
                blockProps.PropertyItemsFactory = PropertyFactory;
                propGroups.Add(blockProps);
            }
            if (ports.Count() > 0)
            {
                string title = "";
                if (ports.Count() == 1)
                {
                    title = string.Format(SIMULTAN.Lang.CM_SIMNW_PROPERTYEDITOR_PORT_NAME_SINGULAR);
                }
                else if (ports.Count() > 1)
                {
                    title = string.Format(SIMULTAN.Lang.CM_SIMNW_PROPERTYEDITOR_PORT_NAME_MULTIPLE, ports.Count());
                }
                PropertyItemsGroup portProps = new PropertyItemsGroup(title, "simnwportgroup", ports.Select(x => PropertyVMFromPort(x as SimNetworkPort)));
                portProps.PropertyItemsFactory = PropertyFactory;
                propGroups.Add(portProps);
            }
            if (network.Count() > 0)
            {
                string title = "";
                if (network.Count() == 1)
                {
                    title = string.Format(SIMULTAN.Lang.CM_SIMNW_PROPERTYEDITOR_NETWORK_SINGULAR);
                }
                else if (network.Count() > 1)
                {
                    title = string.Format(SIMULTAN.Lang.CM_SIMNW_PROPERTYEDITOR_NETWORK_MULTIPLE, network.Count());
                }
                PropertyItemsGroup networkProps = new PropertyItemsGroup(title, "simnwnetworkgroup", network.Select(x => PropertyVMFromSimNetwork(x as SimNetwork)));
                networkProps.PropertyItemsFactory = PropertyFactory;
                propGroups.Add(networkProps);
            }
            if (connectors.Count() > 0)
            {
                string title = "";
                if (connectors.Count() == 1)
                {
                    title = string.Format(SIMULTAN.Lang.CM_SIMNW_PROPERTYEDITOR_CONNECTOR_NAME_SINGULAR);
                }
                else if (connectors.Count() > 1)
                {
                    title = string.Format(SIMULTAN.Lang.CM_SIMNW_PROPERTYEDITOR_CONNECTOR_NAME_MULTIPLE, connectors.Count());
                }
                PropertyItemsGroup connectorProps = new PropertyItemsGroup(title, "simnwconnectorgroup", connectors.Select(x => PropertyVMFromConnector(x as SimNetworkConnector)));
                connectorProps.PropertyItemsFactory = PropertyFactory;
                propGroups.Add(connectorProps);
            }
            // When the selection mixes types, a combined group holding all items of every group is
            // inserted first.
            if (propGroups.Count() > 1)
            {
                var allItems = propGroups.SelectMany(x => x.Items);
                PropertyItemsGroup allProps = new PropertyItemsGroup(string.Format(SIMULTAN.Lang.CM_PROP_DIFFERENT_TITLE, allItems.Count()), "differentgroup", allItems);
                allProps.PropertyItemsFactory = PropertyFactory;
                propGroups.Insert(0, allProps);
            }

            this.PropertyGroups = propGroups;


            // The remove command depends on the selection, so its CanExecute is refreshed after
            // each rebuild.
            RemoveCommand.RaiseExecuteChanged();
        }

        #endregion
        #region Property Editor Properties

        /// <summary>
        /// One factory instance is shared by every property group of every editor.
        /// </summary>
        private static IPropertyItemsFactory PropertyFactory { get; } = new InstanceParameterItemFactory();

        #endregion
    }
}
