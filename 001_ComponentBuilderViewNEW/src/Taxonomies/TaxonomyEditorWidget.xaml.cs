/*
 * Code-behind for the taxonomy tree that forwards selection changes, filter searches and the
 * delete gesture to the TaxonomyEditorWidgetVM in DataContext, and runs local drag and drop. A
 * drag packs the selected TaxonomyListEntryVMs into a DataObject. Drag enter, over and drop each
 * find the tree item under the pointer and ask its BaseTaxonomyListItemVM through AcceptsDrop
 * whether it takes the data. An adorner manager is created on the first accepted drag enter and
 * kept in a field. It highlights the target during drag over and is removed on leave or drop.
 */
using ComponentBuilder.Settings;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.Behaviours;
using SIMULTAN.UI.Controls.Overlays;
using SIMULTAN.UI.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Controls = SIMULTAN.UI.Controls;

namespace ComponentBuilder.ViewNEW.Taxonomies
{
    /// <summary>
    /// Interaction logic for TaxonomyEditorWidget.xaml
    /// </summary>
    public partial class TaxonomyEditorWidget : UserControl, IDragCommandSource
    {
        /// <summary>
        /// Gets the VM of this control
        /// </summary>
        public TaxonomyEditorWidgetVM VM => this.DataContext as TaxonomyEditorWidgetVM;

        /// <inheritdoc/>
        public ICommand StartDragCommand { get; }

        /// <summary>
        /// Creates a new <see cref="TaxonomyEditorWidget"/>
        /// </summary>
        public TaxonomyEditorWidget()
        {
            InitializeComponent();

            // The command parameter is handed to OnStartDrag, which does not read it.
            this.StartDragCommand = new LCommand(x => OnStartDrag(x));
        }

        private void OnStartDrag(object data)
        {
            // VM is the DataContext cast, and CanDrag decides whether any drag starts at all.
            if (this.VM.CanDrag())
            {
                DataObject obj = new DataObject();
                // Only TaxonomyListEntryVM items from the selection are carried and others are
                // dropped, so the list may be empty.
                List<TaxonomyListEntryVM> selectedEntries = this.VM.SelectedTaxonomyEntries.Where(x => x is TaxonomyListEntryVM).Select(x => x as TaxonomyListEntryVM).ToList();
                DragDropEffects allowedEffects = DragDropEffects.Move;

                // SetData with a lone object stores it under its runtime type's format, so drop
                // targets read it as a List<TaxonomyListEntryVM>.
                obj.SetData(selectedEntries);

                DragDropUtils.DoDragDropLocal(this, obj, allowedEffects);
            }
        }

        private void FastTreeView_MultiSelectionChanged(object sender, Controls.FastTreeView.MultiSelectionChangedEventArgs e)
        {
            this.VM.SelectionChanged(e.Reason);
        }

        private void PART_FilterBox_Search(object sender, SearchEventArgs e)
        {
            // An empty or null search clears the filter by passing null for both arguments.
            // Otherwise MatchRegex builds the filter and HighlightRegex is passed for
            // highlighting. The ?. skips the call while there is no VM.
            if (string.IsNullOrEmpty(e.SearchString)) this.VM?.Filter(null, null);
            else this.VM?.Filter(new TaxonomyRegexFilter(e.MatchRegex), e.HighlightRegex);
        }

        private void FastTreeView_PreviewDragEnter(object sender, DragEventArgs e)
        {
            // Walks up from the element under the pointer to the enclosing tree item. The result
            // is null when the pointer is not over an item.
            var treeViewItem = XamlUtils.FindParent<Controls.FastTreeView.FastTreeViewListBoxItem>(XamlUtils.FindParentOrSelfVisual(e.OriginalSource as DependencyObject));
            var dropResult = DragResult(e, treeViewItem);

            // The manager is created only once a target accepts and none exists yet, so drag over
            // has something to update.
            if (dropResult.Target != null && dropAdornerManager == null)
                dropAdornerManager = new FastTreeViewAdornerManager(this.TaxonomyList, FastTreeViewItemAdornerMode.Dots);


            // DragResult yields None when nothing accepts, which shows the drop as refused.
            e.Effects = dropResult.Action;

            e.Handled = true;
        }

        private void FastTreeView_PreviewDragLeave(object sender, DragEventArgs e)
        {
            if (dropAdornerManager != null)
            {
                // Leave calls Remove(true) and drop calls Remove(false). The field keeps the
                // manager afterwards, so a later drag enter creates no new one.
                dropAdornerManager.Remove(true);
            }

            e.Handled = true;
        }

        private void FastTreeView_PreviewDragOver(object sender, DragEventArgs e)
        {
            var treeViewItem = XamlUtils.FindParent<Controls.FastTreeView.FastTreeViewListBoxItem>(XamlUtils.FindParentOrSelfVisual(e.OriginalSource as DependencyObject));

            var dropResult = DragResult(e, treeViewItem);

            if (dropResult.Target != null && dropAdornerManager != null)
            {
                // Highlights the container of the object AcceptsDrop returned, which need not be
                // the item under the pointer. Its action text is shown over the whole item.
                dropAdornerManager.Update(this.TaxonomyList.ContainerFromItem(dropResult.Target), (dropResult.ActionText, FastTreeViewItemAdornerHighlightMode.WholeItem));

            }

            e.Effects = dropResult.Action;

            e.Handled = true;
        }

        /// <summary>
        /// Stays null until the first drag enter that a target accepts.
        /// </summary>
        private AdornerManager dropAdornerManager;
        private void FastTreeView_PreviewDrop(object sender, DragEventArgs e)
        {
            if (dropAdornerManager != null)
                dropAdornerManager.Remove(false);

            var treeViewItem = XamlUtils.FindParent<Controls.FastTreeView.FastTreeViewListBoxItem>(XamlUtils.FindParentOrSelfVisual(e.OriginalSource as DependencyObject));
            var dropResult = DragResult(e, treeViewItem);

            if (dropResult.Target != null)
            {
                // Only a BaseTaxonomyListItemVM target receives the data, together with the effect
                // chosen by DragResult.
                if (dropResult.Target is BaseTaxonomyListItemVM ttm)
                    ttm.Drop(e.Data, dropResult.Action);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Shared by enter, over and drop so all three agree. Returns (None, null, null) when the
        /// data comes from another application, the pointer is over no item, or AcceptsDrop returns
        /// a null handler.
        /// </summary>
        private (DragDropEffects Action, object Target, string ActionText) DragResult(DragEventArgs e, Controls.FastTreeView.FastTreeViewListBoxItem treeViewItem)
        {
            if (DragDropUtils.IsFromCurrentApplication(e.Data) && treeViewItem != null)
            {
                // A direct cast, so item content that is not a BaseTaxonomyListItemVM throws
                // InvalidCastException.
                var target = (BaseTaxonomyListItemVM)treeViewItem.Content;
                var result = target.AcceptsDrop(e.Data);

                if (result.Item1 != null)
                {
                    // Picks the effect from those the target allows, using the event's state.
                    DragDropEffects action = DragDropUtils.FindBestEffect(result.Item2, e);
                    return (action, result.Item1, result.Item3);
                }
            }

            return (DragDropEffects.None, null, null);
        }

        private void Root_KeyDown(object sender, KeyEventArgs e)
        {
            // The remove command runs only if CanExecute allows it. The key is marked handled
            // either way.
            if (AppSettings.DeleteGesture.Matches(this, e))
            {
                if (this.VM.RemoveTaxonomyEntryCommand.CanExecute(null))
                    this.VM.RemoveTaxonomyEntryCommand.Execute(null);

                e.Handled = true;
            }

        }
    }
}
