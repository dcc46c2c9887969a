using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.Filters;
using SIMULTAN.Utils;
using SIMULTAN.Utils.UndoRedo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace GeometryViewer.View.GeometryManager
{
    /// <summary>
    /// A layer in a specific geometry model
    /// </summary>
    public class LayerVM : BaseLayerListVM
    {
        private GeometrySelectionModel selectionModel;
        /// <summary>
        /// Maps layer property names to the view model properties bound to them, so a change of
        /// Layer.Name raises PropertyChanged for Title.
        /// </summary>
        private Dictionary<string, string> propertyRedirect = new Dictionary<string, string>()
        {
            { nameof(Layer.Color), nameof(Color) },
            { nameof(Layer.Name), nameof(Title) },
            { nameof(Layer.IsVisible), nameof(IsVisible) },
        };

        /// <summary>
        /// Gets the read-only state of the layer
        /// </summary>
        public bool IsReadOnly => !Layer.Model.Model.Permissions.LayerPermissions.HasFlag(LayerOperationPermissions.EditLayer);

        private Layer layer;
        /// <summary>
        /// Gets the layer this view model references
        /// </summary>
        public Layer Layer => layer;

        /// <summary>
        /// Gets or sets a value indicating whether the layer is visible
        /// </summary>
        public bool IsVisible
        {
            get { return layer.IsVisible; }
            // Only a hidden-to-visible switch touches the elements. Hiding changes only the layer
            // flag and leaves each element's own flag as it was.
            set
            {
                //Efficiently set a large number of geometries to visible
                if (!layer.IsVisible && value)
                {
                    // The per-element changes are bracketed by one batch operation, so
                    // EndBatchOperation has to follow the loop.
                    layer.Model.StartBatchOperation();
                    layer.Elements.ForEach(x => x.IsVisible = true);
                    layer.Model.EndBatchOperation();
                }

                // Runs after the elements are updated and also when the value is unchanged.
                layer.IsVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets the title of this layer
        /// </summary>
        public string Title
        {
            get => layer.Name;
            // The rename is registered as an undo item instead of being written directly. Title
            // updates through Layer_PropertyChanged once Layer.Name changes.
            set => ParentVM.UndoManager.Register(new PropertyUndoItem(layer, nameof(Layer.Name), value));
        }

        private int orderNumber;
        /// <summary>
        /// Gets the order number of this layer. Used to sort the layers as they are in GeometryModel.SubLayers, but swified to CollectionChangedAction.Move
        /// </summary>
        public int OrderNumber
        {
            get => orderNumber;
            set { orderNumber = value; NotifyPropertyChanged(nameof(OrderNumber)); }
        }

        /// <summary>
        /// Gets the sublayers of this layer
        /// </summary>
        public ObservableCollection<LayerVM> Layers { get; private set; }

        /// <summary>
        /// Gets the sublayers of this layer in a view
        /// </summary>
        public ICollectionView LayersView { get; private set; }

        /// <inheritdoc />
        public override System.Collections.IEnumerable Children => LayersView;

        /// <inheritdoc />
        public override System.Collections.IEnumerable UnfilteredChildren => Layers;

        /// <summary>
        /// Gets the color of this layer
        /// </summary>
        public DerivedColor Color
        {
            get { return layer.Color; }
            set
            {
                // nameof(Color) yields "Color", the same string as the layer's property name,
                // which is what PropertyUndoItem receives.
                ParentVM.UndoManager.Register(new PropertyUndoItem(layer, nameof(Color), value));
            }
        }

        /// <summary>
        /// Indicates whether you can change the color in the current context
        /// </summary>
        public bool CanModifyColor => Layer.Model.Model.Permissions.LayerPermissions.HasFlag(LayerOperationPermissions.ModifyColor);

        /// <summary>
        /// Command that is called when the user clicks the LayerVM
        /// </summary>
        public ICommand SelectCommand { get; private set; }

        private bool isFilterMatch;
        /// <summary>
        /// Gets or sets a value indicating whether this object matches the current filter
        /// </summary>
        public bool IsFilterMatch { get => isFilterMatch; set { isFilterMatch = value; NotifyPropertyChanged(nameof(IsFilterMatch)); } }

        /// <summary>
        /// Creates a new instance of <see cref="LayerVM"/>
        /// </summary>
        /// <param name="layer">The underlying geometry layer to display</param>
        /// <param name="ParentVM">The geometry manager view model containing this instance</param>
        /// <param name="selectionModel">The current application-wide selection model</param>
        /// <param name="orderNumber">The position of this layer in the parent layer's sublayer-tree</param>
        public LayerVM(Layer layer, GeometryManagerVM ParentVM, GeometrySelectionModel selectionModel, int orderNumber) : base(ParentVM)
        {
            this.layer = layer;
            this.selectionModel = selectionModel;

            IsFilterMatch = true;

            //Events
            this.layer.PropertyChanged += Layer_PropertyChanged;

            // This entry must be removed again in Dispose. It is added before the sublayers, so
            // parents are registered before their children.
            ParentVM.LayerLookup.Add(layer, this);

            //Create sublayers
            Layers = new ObservableCollection<LayerVM>(layer.Layers.Select((x, i) => new LayerVM(x, ParentVM, this.selectionModel, i)));
            //React on changes of sublayers
            this.layer.Layers.CollectionChanged += Layers_CollectionChanged;

            OrderNumber = orderNumber; //Start Order Number

            //Initialize Collection views for sublayer display
            LayersView = new ListCollectionView(Layers);
            // Live sorting by OrderNumber reorders the view as soon as an OrderNumber changes,
            // without a Refresh.
            LayersView.SortDescriptions.Add(new System.ComponentModel.SortDescription(nameof(OrderNumber), ListSortDirection.Ascending));
            ((ICollectionViewLiveShaping)LayersView).IsLiveSorting = true;
            LayersView.Filter = FilterView;

            //Teminal State Commands
            SelectCommand = new LCommand(x => OnSelect());
        }

        /// <inheritdoc />
        public override bool Filter(IFilter filter, Regex highlightRegex)
        {
            // The view is refreshed after the base filter so that sublayers show or hide according
            // to their new match state.
            var retValue = base.Filter(filter, highlightRegex);
            LayersView.Refresh();
            return retValue;
        }

        #region Reaction to changes

        /// <summary>
        /// Renumbers children to their index in Layers so the sorted view matches the collection.
        /// For example, after moving index 3 to 0, the numbers are again 0..n-1.
        /// </summary>
        private void RecalculateLayersOrder()
        {
            for (int i = 0; i < Layers.Count; i++)
            {
                Layers[i].OrderNumber = i;
            }
        }

        private void Layers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (Layer addedLayer in e.NewItems)
                    {
                        // -1 is only a placeholder and is overwritten below.
                        var layerVM = new LayerVM(addedLayer, ParentVM, selectionModel, -1);

                        // A negative NewStartingIndex means no position was given, so the layer is
                        // appended after the last one.
                        if (e.NewStartingIndex < 0)
                        {
                            layerVM.OrderNumber = Layers[Layers.Count - 1].OrderNumber + 1;
                            Layers.Add(layerVM);
                        }
                        else
                        {
                            layerVM.OrderNumber = e.NewStartingIndex;
                            Layers.Insert(e.NewStartingIndex, layerVM);
                        }

                        // Renumbers after every added item so that inserted and shifted items get
                        // consecutive numbers.
                        RecalculateLayersOrder();
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (Layer removedLayer in e.OldItems)
                    {
                        // Looked up by layer reference. A removed layer without a view model is
                        // skipped.
                        var layerVM = Layers.FirstOrDefault(x => x.Layer == removedLayer);
                        if (layerVM != null)
                        {
                            Layers.Remove(layerVM);
                            // Dispose detaches the child's events, its lookup entry and its own
                            // sublayers.
                            layerVM.Dispose();
                        }

                        RecalculateLayersOrder();
                    }
                    break;
                case NotifyCollectionChangedAction.Move:

                    // Only single-item moves are handled. Any larger move throws.
                    if (e.NewItems.Count > 1) { throw new NotSupportedException(); }

                    // Layers mirrors layer.Layers index for index, so the model's indices apply
                    // unchanged.
                    Layers.Move(e.OldStartingIndex, e.NewStartingIndex);
                    RecalculateLayersOrder();
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Each child is disposed before the clear so its handlers and lookup entries
                    // are released.
                    Layers.ForEach(x => x.Dispose());
                    Layers.Clear();
                    break;
                default:
                    // Replace and any other action throw.
                    throw new NotSupportedException();
            }
        }

        private void Layer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the mapped properties are forwarded. All other layer changes are ignored.
            if (propertyRedirect.ContainsKey(e.PropertyName))
            { NotifyPropertyChanged(propertyRedirect[e.PropertyName]); }
        }

        private void OnSelect()
        {
            // Only elements allowed by the current selection mode are toggled.
            var selectedElements = Model.GeometrySelectionModeMethods.FilterElementsBySelectionMode(Model.UserSettings.Instance.SelectionMode, this.layer.Elements);

            // Toggles the selection: if every element is already selected, all are deselected,
            // otherwise all are selected. An empty set counts as all selected.
            if (selectedElements.All(x => selectionModel.IsSelected(x)))
            {
                selectionModel.Deselect(selectedElements);
            }
            else
            {
                selectionModel.Select(selectedElements, false);
            }

            // Keyboard focus moves to the viewport after a click in the layer list.
            ParentVM.ParentVM.ViewportVM.ViewportControl.Focus();
        }
        #endregion

        /// <inheritdoc />
        public override void GetSelectedChildren(IList<BaseLayerListVM> resultList)
        {
            // Depth-first, with the parent added before its sublayers.
            if (IsSelected) { resultList.Add(this); }
            Layers.ForEach(x => x.GetSelectedChildren(resultList));
        }

        #region DragDrop

        /// <inheritdoc />
        public override (object sourceObject, DragDropEffects dropEffect, string format) AcceptsDrop(IDataObject data)
        {
            // A single dragged layer that cannot be moved here rejects the whole drop.
            if (data.GetDataPresent(typeof(List<Layer>)))
            {
                foreach (Layer dropLayer in data.GetData(typeof(List<Layer>)) as List<Layer>)
                {
                    if (!ParentVM.CanMoveLayer(dropLayer, this))
                    { return (null, DragDropEffects.None, null); }
                }

                return (this, DragDropEffects.Move, null);
            }

            return (null, DragDropEffects.None, null);
        }

        /// <inheritdoc />
        public override void Drop(IDataObject data, DragDropEffects effect, DropMode dropMode)
        {
            // Only move drops carrying a layer list are acted on.
            if (effect == DragDropEffects.Move && data.GetDataPresent(typeof(List<Layer>)))
            {
                var layers = data.GetData(typeof(List<Layer>)) as List<Layer>;
                ParentVM.MoveLayer(layers, this, dropMode);
            }
        }

        #endregion


        /// <inheritdoc />
        protected override void Dispose(bool isDisposing)
        {
            // The guard keeps a second Dispose from unregistering twice.
            if (!IsDisposed)
            {
                //Unselect
                if (IsSelected)
                { ParentVM.SelectedLayers.Remove(this); }

                //Model
                ParentVM.LayerLookup.Remove(layer);

                //Events
                layer.PropertyChanged -= Layer_PropertyChanged;
                // Detaching here keeps the layer from calling into a disposed view model.
                layer.Layers.CollectionChanged -= Layers_CollectionChanged;

                // Disposal is recursive through all sublayers.
                foreach (LayerVM layerChild in Layers)
                { layerChild.Dispose(); }
            }

            base.Dispose(isDisposing);
        }
    }
}
