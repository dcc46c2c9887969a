/*
 * Represents one layer and, recursively, its sub-layers as a node in the layer tree. The
 * constructor builds a child node for each sub-layer and subscribes to the layer's property
 * changes and its sub-layer list, so name, color, visibility and list edits reach the tree.
 * Visibility and color edits are written straight back to the layer, and ViewModelFromLayer finds
 * the node for a layer anywhere in this subtree. Dispose unsubscribes and disposes the whole
 * subtree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.Utils;

namespace GeometryViewer.View.MainWindow
{
    public class DropDownLayerVM : BaseDropDownVM
    {
        private Layer layer;
        public Layer Layer => layer;

        private MainWindowVM parentVM;

        public ObservableCollection<DropDownLayerVM> Layers { get; private set; }

        public ICollectionView LayersView { get; private set; }

        public DropDownLayerVM(Layer layer, MainWindowVM parentVM) : base(parentVM)
        {
            this.layer = layer;
            this.layer.PropertyChanged += Layer_PropertyChanged;

            Layers = new ObservableCollection<DropDownLayerVM>();
            this.parentVM = parentVM;

            foreach (var child in layer.Layers)
            {
                Layers.Add(new DropDownLayerVM(child, parentVM));
            }

            layer.Layers.CollectionChanged += Layers_CollectionChanged;

            LayersView = new ListCollectionView(Layers);
            ((ICollectionViewLiveShaping)LayersView).IsLiveSorting = true;

            IsExpanded = true;
        }

        /// <summary>
        /// Keeps Layers in step with this layer's sub-layer list. When a removed or reset node
        /// contains the active layer, the active layer is moved to the first top-level layer of its
        /// model.
        /// </summary>
        private void Layers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems != null) // Check nessecary for bug in WPF
                        foreach (Layer layer in e.NewItems)
                            Layers.Add(new DropDownLayerVM(layer, this.parentVM));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems != null) // Check nessecary for bug in WPF
                        foreach (object layer in e.OldItems)
                        {
                            DropDownLayerVM child = Layers.FirstOrDefault((x) => ReferenceEquals(x.Layer, layer));

                            if (child != null)
                            {
                                Layers.Remove(child);

                                if (parentVM.ActiveLayer != null && child.ViewModelFromLayer(parentVM.ActiveLayer) != null)
                                {
                                    parentVM.ActiveLayer = parentVM.ActiveLayer.Model.Layers.First();
                                }
                            }
                        }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // After a reset the active layer is reassigned and the child nodes are rebuilt.
                    if (parentVM.ActiveLayer != null && Layers.Any((x) => x.ViewModelFromLayer(parentVM.ActiveLayer) != null))
                    {
                        parentVM.ActiveLayer = parentVM.ActiveLayer.Model.Layers.First();
                    }

                    // Disposed before Clear so the old nodes stop listening to their layers; the
                    // active-layer search above must run before this, while the old nodes still
                    // exist.
                    Layers.ForEach(x => x.Dispose());
                    Layers.Clear();
                    foreach (Layer childLayer in this.layer.Layers)
                        Layers.Add(new DropDownLayerVM(childLayer, this.parentVM));

                    break;
                case NotifyCollectionChangedAction.Move:
                    // Uses the event's indices on Layers directly, relying on Layers matching the
                    // order of this layer's sub-layers.
                    Layers.Move(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                // Replace is the only action left, and it raises NotSupportedException.
                default:
                    throw new NotSupportedException();
            }
        }

        private void Layer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (propertyMapping.ContainsKey(e.PropertyName))
                NotifyPropertyChanged(propertyMapping[e.PropertyName]);
        }

        /// <summary>
        /// Raises the dependent view-model property when the layer reports a change, so the layer's
        /// IsVisible, Color and Name show up as IsVisible, Color and Text.
        /// </summary>
        private static readonly Dictionary<string, string> propertyMapping = new Dictionary<string, string>
        {
            {nameof(SIMULTAN.Data.Geometry.Layer.IsVisible), nameof(IsVisible) },
            {nameof(SIMULTAN.Data.Geometry.Layer.Color), nameof(Color) },
            {nameof(SIMULTAN.Data.Geometry.Layer.Name), nameof(Text) },
        };


        #region Properties

        public override IEnumerable Children => LayersView;

        public override IEnumerable UnfilteredChildren => Layers;

        public string Text => layer.Name;

        public bool IsVisible
        {
            get => layer.IsVisible;
            // Turning a hidden layer on first makes every element on it visible, inside a batch
            // operation on the model, and then sets the layer flag. For example, a hidden layer
            // whose elements are all hidden ends with all of them shown. Hiding a layer, or
            // setting an already visible one, only changes the layer flag.
            set
            {
                if (!layer.IsVisible)
                {
                    if (value == true)
                    {
                        layer.Model.StartBatchOperation();
                        layer.Elements.ForEach(x => x.IsVisible = true);
                        layer.Model.EndBatchOperation();
                    }
                }

                layer.IsVisible = value;
            }
        }

        public DerivedColor Color
        {
            get => layer.Color;
            set => layer.Color = value;
        }
        /// <summary>
        /// True only when the model's layer permissions contain every bit of AllEdit, as HasFlag
        /// requires.
        /// </summary>
        public bool CanEditColor => layer.Model.Model.Permissions.LayerPermissions.HasFlag(LayerOperationPermissions.AllEdit);

        public bool IsSelectable => true;

        #endregion

        #region Helpers

        /// <summary>
        /// Matches by layer Id together with the same model file rather than by reference, so a
        /// different Layer object for the same layer still finds this node. Otherwise it searches
        /// the children depth-first and returns the first hit, or null.
        /// </summary>
        public DropDownLayerVM ViewModelFromLayer(Layer l)
        {
            if (layer.Id == l.Id && layer.Model.Model.File == l.Model.Model.File)
                return this;

            foreach (var entry in Layers)
            {
                var result = entry.ViewModelFromLayer(l);
                if (result != null)
                    return result;
            }

            return null;
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool isDisposing)
        {
            // Guarded by the flag the base sets, so repeated calls do nothing beyond the first.
            if (!IsDisposed)
            {
                this.layer.PropertyChanged -= Layer_PropertyChanged;
                this.layer.Layers.CollectionChanged -= Layers_CollectionChanged;

                this.Layers.ForEach(x => x.Dispose());
            }

            base.Dispose(isDisposing);
        }

        #endregion
    }
}
