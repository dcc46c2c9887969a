/*
 * Code-behind for a WPF control that holds a layer tree and a geometry list, passing user actions
 * to its GeometryManagerVM. Dragging selected layers packs the topmost selected layers into a
 * local Move drag. While something is dragged over the layer tree, DragResult is recomputed on
 * enter, over and drop to find the target item, effect and drop mode. The shared
 * dropAdornerManager is created on enter, updated on over, and removed on leave or drop. The
 * search box, grid editing and both selection events are forwarded to the view model.
 */
using GeometryViewer.View.Filter;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.Behaviours;
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Controls.Overlays;
using SIMULTAN.UI.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace GeometryViewer.View.GeometryManager
{
    /// <summary>
    /// Interaction logic for GeometryManagerWidget.xaml
    /// </summary>
    public partial class GeometryManagerWidget : UserControl, IDragCommandSource
    {
        /// <summary>
        /// Stays null until a drag enters a row that accepts the drop, which is why the other drag
        /// handlers check it for null first.
        /// </summary>
        private AdornerManager dropAdornerManager;

        public ICommand DragStartCommand { get; private set; }

        /// <summary>
        /// Executed by the layer tree's rows to start a drag: the <see cref="DragStartCommand"/>
        /// </summary>
        ICommand IDragCommandSource.StartDragCommand => this.DragStartCommand;

        public GeometryManagerWidget()
        {
            this.DragStartCommand = new LCommand(
                (x) =>
                {
                    OnStartDragCommand();
                },
                (x) =>
                {
                    return OnStartDragCommand_CanExecute();
                });

            // The command is assigned before InitializeComponent, so it already exists when the
            // XAML elements are created.
            this.InitializeComponent();
        }

        /// <summary>
        /// The hard cast throws if the DataContext is of another type, and gives null when there is
        /// no DataContext.
        /// </summary>
        private GeometryManagerVM VM => (GeometryManagerVM)base.DataContext;

        private void OnStartDragCommand()
        {
            GeometryManagerVM vm = this.DataContext as GeometryManagerVM;

            if (vm.CanDragLayers())
            {
                DataObject d = new DataObject();

                //make sure to remove layers whose parents are also in the list
                List<Layer> layers = vm.SelectedLayers
                    .Where(x => x is LayerVM)
                    .Select(x => (x as LayerVM).Layer)
                    .ToList();

                // Keeps only layers with no selected ancestor: if A and its child A.B are both
                // selected, only A is dragged, and B moves along with it.
                layers = layers.Where(x => !ListContainsAParent(layers, x)).ToList();

                // The payload is keyed by the type List<Layer>.
                d.SetData(typeof(List<Layer>), layers);
                DragDropUtils.DoDragDropLocal(this, d, DragDropEffects.Move);
            }
        }

        private bool OnStartDragCommand_CanExecute()
        {
            // Only rows of the layer tree start a layer drag; the geometry list finds this widget as well
            GeometryManagerVM vm = this.DataContext as GeometryManagerVM;
            return LayerTreeView.IsMouseOver && vm.CanDragLayers();
        }

        private void PART_FilterBox_Search(object sender, SearchEventArgs e)
        {
            GeometryManagerVM vm = base.DataContext as GeometryManagerVM;

            // An empty search clears the geometry filter, the base geometry filter and the
            // highlight together.
            if (string.IsNullOrEmpty(e.SearchString))
            {
                vm.SetFilter(null, null, null);
            }
            else
            {
                // The same match regex builds both filters; the highlight regex is passed on
                // separately.
                vm.SetFilter(
                    new GeometryRegexFilter(e.MatchRegex, null),
                    new BaseGeometryRegexFilter(e.MatchRegex, null),
                    e.HighlightRegex);
            }
        }

        private void DataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Only BaseGeometryVM rows are checked, and an edit already cancelled elsewhere stays
            // cancelled.
            if (e.Row.DataContext is BaseGeometryVM measurementVM)
                e.Cancel = e.Cancel || !measurementVM.IsNameEditable;
        }

        private void LayerTreeView_MultiSelectionChanged(object sender, MultiSelectionChangedEventArgs e)
        {
            if (VM != null)
                VM.OnSelectionChanges(e.Reason);
        }

        private void LayerTreeView_PreviewDragEnter(object sender, DragEventArgs e)
        {
            // Walks up from the element under the mouse to its containing tree row; the result is
            // null over empty space.
            FastTreeViewListBoxItem treeViewItem =
                    XamlUtils.FindParent<FastTreeViewListBoxItem>(
                        XamlUtils.FindParentOrSelfVisual(e.OriginalSource as DependencyObject));

            var dragResult = DragResult(e, treeViewItem);
            if (dragResult.DropItem != null)
            {
                if (dropAdornerManager == null)
                    dropAdornerManager = new FastTreeViewAdornerManager(LayerTreeView, FastTreeViewItemAdornerMode.Element);
            }

            // Setting Handled stops the tree's default drag handling, so only DragResult decides
            // the shown effect.
            e.Effects = dragResult.Effect;
            e.Handled = true;
        }

        private void LayerTreeView_PreviewDragLeave(object sender, DragEventArgs e)
        {
            dropAdornerManager?.Remove(true);
            e.Handled = true;
        }

        private (DragDropEffects Effect, object DropItem, string DropText, BaseLayerListVM.DropMode DropMode)
            DragResult(DragEventArgs e, FastTreeViewListBoxItem treeViewItem)
        {
            //indicate whether the element itself, or one of its siblings are the drop target
            BaseLayerListVM.DropMode dropMode = BaseLayerListVM.DropMode.Reparent;

            // Only drags started in this application and over a row can have a target. Otherwise
            // the result is None with no item, and the mode stays Reparent.
            if (DragDropUtils.IsFromCurrentApplication(e.Data) && treeViewItem != null)
            {
                BaseLayerListVM layerVM = treeViewItem.Content as BaseLayerListVM;
                (object DropItem, DragDropEffects PossibleEffect, string DropText) dropResult = layerVM.AcceptsDrop(e.Data);

                //check whether we drop at the top or bottom of the element
                Point p = e.GetPosition(treeViewItem);

                // A 4-pixel band at each edge picks an insert mode. For a 24-pixel row, Y=2 means
                // Before, Y=21 (>=20) means After, and Y=10 keeps Reparent.
                const int BorderThickness = 4;
                bool dropBefore = p.Y <= BorderThickness;
                bool dropAfter = p.Y >= treeViewItem.ActualHeight - BorderThickness;

                // A GeometryModelVM row never takes Before.
                if (dropBefore && !(layerVM is GeometryModelVM))
                    dropMode = BaseLayerListVM.DropMode.Before;

                // After applies only to a LayerVM row with no child layers that is not a
                // GeometryModelVM. If a row is 8 pixels high or less, both bands can match, and
                // After wins because it is checked second.
                if (dropAfter)
                {
                    var baseVm = layerVM as LayerVM;
                    if (baseVm != null && baseVm.Layer.Layers.Count == 0 && !(layerVM is GeometryModelVM))
                        dropMode = BaseLayerListVM.DropMode.After;
                }

                // The effect is narrowed to one allowed by both the target and the drag.
                if (dropResult.DropItem != null)
                    return (DragDropUtils.FindBestEffect(dropResult.PossibleEffect, e), dropResult.DropItem, dropResult.DropText, dropMode);
            }
            return (DragDropEffects.None, null, null, dropMode);
        }

        private void LayerTreeView_PreviewDragOver(object sender, DragEventArgs e)
        {
            FastTreeViewListBoxItem treeViewItem =
                    XamlUtils.FindParent<FastTreeViewListBoxItem>(
                        XamlUtils.FindParentOrSelfVisual(e.OriginalSource as DependencyObject));

            var dragResult = DragResult(e, treeViewItem);

            // Maps the drop mode to the adorner's insert highlight; Reparent shows no insert line.
            FastTreeViewItemAdornerHighlightMode insertMode = FastTreeViewItemAdornerHighlightMode.None;
            if (dragResult.DropMode == BaseLayerListVM.DropMode.Before)
                insertMode = FastTreeViewItemAdornerHighlightMode.InsertBefore;
            else if (dragResult.DropMode == BaseLayerListVM.DropMode.After)
                insertMode = FastTreeViewItemAdornerHighlightMode.InsertAfter;

            if (dragResult.DropItem != null)
            {
                // The adorner goes on the container of the drop item, which AcceptsDrop chose and
                // which need not be the row under the mouse.
                if (dropAdornerManager != null)
                    dropAdornerManager.Update(LayerTreeView.ContainerFromItem(dragResult.DropItem), (dragResult.DropText, insertMode));
            }

            e.Effects = dragResult.Effect;
            e.Handled = true;
        }

        private void LayerTreeView_PreviewDrop(object sender, DragEventArgs e)
        {
            // The adorner is removed before anything else, so it is gone even when no target
            // accepts the drop.
            if (dropAdornerManager != null)
                dropAdornerManager.Remove(false);

            FastTreeViewListBoxItem treeViewItem =
                    XamlUtils.FindParent<FastTreeViewListBoxItem>(
                        XamlUtils.FindParentOrSelfVisual(e.OriginalSource as DependencyObject));

            var dragResult = DragResult(e, treeViewItem);
            // The target is recomputed from the drop position instead of reusing the last DragOver
            // result. Only a BaseLayerListVM target performs the drop.
            if (dragResult.DropItem != null && dragResult.DropItem is BaseLayerListVM layerList)
                layerList.Drop(e.Data, dragResult.Effect, dragResult.DropMode);

            e.Handled = true;
        }

        /// <summary>
        /// Walks up the Parent chain of baseLayer and returns true at the first ancestor found in
        /// the list; a layer without a parent gives false.
        /// </summary>
        public bool ListContainsAParent(IList<Layer> list, Layer baseLayer)
        {
            Layer parent = baseLayer.Parent;
            while (parent != null)
            {
                if (list.Contains(parent))
                    return true;

                parent = parent.Parent;
            }
            return false;
        }

        private void GeometryTreeView_MultiSelectionChanged(object sender, MultiSelectionChangedEventArgs e)
        {
            // Unlike the layer tree handler, this one does not check VM for null.
            VM.OnGeometriesSelectionChanged();
        }


        private void GeometryNameTextBox_ValueChanged(object sender, DTTextBoxBase<string, SIMULTAN.UI.Controls.StringComparer>.ValueChangedEventArgs e)
        {
            // Refreshes the geometry view so an edited name is filtered and sorted again.
            VM.GeometriesView.Refresh();
        }
    }
}
