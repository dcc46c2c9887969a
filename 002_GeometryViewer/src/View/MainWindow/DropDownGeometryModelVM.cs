/*
 * Mirrors a geometry model's top-level layers as a tree of view models for a drop-down tree view.
 * The constructor builds one DropDownLayerVM per layer, and each of those builds its own
 * sub-layers. It then subscribes to the model's property changes and to its layer list, so the
 * tree follows later edits. Children exposes a live-sorting ListCollectionView over Layers, while
 * UnfilteredChildren gives the raw list, and Dispose drops both subscriptions and disposes every
 * child node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.Utils;

namespace GeometryViewer.View.MainWindow
{
    public class DropDownGeometryModelVM : BaseDropDownVM
    {
        private GeometryModel model;
        private MainWindowVM parentVM;

        public ObservableCollection<DropDownLayerVM> Layers { get; private set; }
        public ICollectionView LayersView { get; private set; }

        public DropDownGeometryModelVM(GeometryModel model, MainWindowVM parentVM) : base(parentVM)
        {
            this.model = model;

            model.PropertyChanged += GeometryModel_PropertyChanged;

            this.parentVM = parentVM;

            Layers = new ObservableCollection<DropDownLayerVM>();

            foreach (var layer in model.Geometry.Layers)
            {
                Layers.Add(new DropDownLayerVM(layer, parentVM));
            }

            // Subscribed only after the initial fill; from then on the handler adds, removes,
            // moves or rebuilds nodes as the model's list changes.
            model.Geometry.Layers.CollectionChanged += Layers_CollectionChanged;

            LayersView = new ListCollectionView(Layers);
            ((ICollectionViewLiveShaping)LayersView).IsLiveSorting = true;

            IsExpanded = true;
        }


        /// <summary>
        /// Replays changes of the model's top-level layer list onto Layers. A removed node is found
        /// by reference to its Layer. If the active layer sits anywhere in that removed subtree,
        /// the active layer falls back to the first top-level layer of its model, or to null when
        /// none is left.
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
                                    parentVM.ActiveLayer = parentVM.ActiveLayer.Model.Layers.FirstOrDefault();
                                }
                            }
                        }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // After a reset the active layer is moved off a layer listed in the old
                    // children, then the children are rebuilt from the model.
                    if (parentVM.ActiveLayer != null && Layers.Any((x) => x.ViewModelFromLayer(parentVM.ActiveLayer) != null))
                    {
                        parentVM.ActiveLayer = parentVM.ActiveLayer.Model.Layers.FirstOrDefault();
                    }
                    // Old nodes are disposed before clearing so each drops its handlers on its
                    // layer and sub-layer list; the active-layer check above has to run first,
                    // while the old nodes can still be searched.
                    foreach (var entry in Layers)
                        entry.Dispose();
                    Layers.Clear();
                    foreach (var layer in model.Geometry.Layers)
                        Layers.Add(new DropDownLayerVM(layer, this.parentVM));
                    break;
                // Applies the event's indices directly to Layers, relying on Layers being in the
                // model's order; Refresh makes the sorted view pick up the new order.
                case NotifyCollectionChangedAction.Move:
                    Layers.Move(e.OldStartingIndex, e.NewStartingIndex);
                    LayersView.Refresh();
                    break;
                // The only action left is Replace, which is not handled and raises
                // NotSupportedException.
                default:
                    throw new NotSupportedException();
            }
        }


        private void GeometryModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (propertyMapping.ContainsKey(e.PropertyName))
                NotifyPropertyChanged(propertyMapping[e.PropertyName]);
        }

        /// <summary>
        /// Maps a model property name to the view-model property that depends on it: a change of
        /// Name raises a change of Text, and any other name is ignored.
        /// </summary>
        private static readonly Dictionary<string, string> propertyMapping = new Dictionary<string, string>
        {
            {nameof(GeometryModel.Name), nameof(Text) },
        };


        #region Properties

        public override IEnumerable Children => LayersView;
        public override IEnumerable UnfilteredChildren => Layers;
        /// <summary>
        /// The getter is always false because IsSelectable is false, so this node never shows as
        /// selected even though the setter still stores the value.
        /// </summary>
        public override bool IsSelected { get => base.IsSelected && IsSelectable; set => base.IsSelected = value; }

        public string Text => model.Name;
        public bool IsSelectable => false;

        #endregion

        #region Helpers

        /// <summary>
        /// Returns the node for l by depth-first search of the children, where the first match
        /// wins; a layer from a different model file returns null at once.
        /// </summary>
        public DropDownLayerVM ViewModelFromLayer(Layer l)
        {
            if (l.Model.Model.File != model.File)
                return null;

            foreach (var geom in Layers)
            {
                var result = geom.ViewModelFromLayer(l);
                if (result != null)
                    return result;
            }

            return null;
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool isDisposing)
        {
            // The flag makes a second Dispose a no-op, so handlers are not removed twice and
            // children are not disposed twice.
            if (!IsDisposed)
            {
                this.model.PropertyChanged -= GeometryModel_PropertyChanged;
                this.model.Geometry.Layers.CollectionChanged -= Layers_CollectionChanged;

                foreach (var entry in Layers)
                    entry.Dispose();
            }

            base.Dispose(isDisposing);
        }

        #endregion
    }
}
