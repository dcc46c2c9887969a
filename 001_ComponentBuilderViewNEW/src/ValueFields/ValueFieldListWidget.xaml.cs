/*
 * Code-behind for a user control that lists value fields in a tree. It passes multi-selection
 * changes and filter-box searches to the ValueFieldListVM found in DataContext, and exposes a
 * command that starts a local drag of the selected value fields. When DataContext is not a
 * ValueFieldListVM, each handler does nothing.
 */
using ComponentBuilder.ViewNEW.ValueFields.ValueFieldSelection;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.Behaviours;
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// A control showing all value fields
    /// </summary>
    public partial class ValueFieldListWidget : UserControl, IDragCommandSource
    {
        private ValueFieldListVM VM => DataContext as ValueFieldListVM;

        /// <summary>
        /// Command to start dragging
        /// </summary>
        public ICommand StartDragCommand { get; private set; }

        /// <summary>
        /// Creates a new <see cref="ValueFieldListWidget"/>
        /// </summary>
        public ValueFieldListWidget()
        {
            // The command is created before InitializeComponent so it is already set when XAML
            // bindings first read it, since this property raises no change notification.
            this.StartDragCommand = new LCommand((x) => OnDragStartCommand(x));

            InitializeComponent();
        }

        private void TreeView_MultiSelectionChanged(object sender, EventArgs e)
        {
            if (this.DataContext is ValueFieldListVM vm)
                vm.OnSelectionChanged();
        }

        private void PART_FilterBox_Search(object sender, SearchEventArgs e)
        {
            // A null or empty search clears the filter by passing null for both the match and the
            // highlight regex, rather than filtering with an empty pattern.
            if (string.IsNullOrEmpty(e.SearchString))
            {
                this.VM?.Filter(null, null);
                return;
            }

            this.VM?.Filter(e.MatchRegex, e.HighlightRegex);
        }

        private void OnDragStartCommand(object sender)
        {
            if (this.DataContext is ValueFieldListVM vm)
            {
                var selection = new List<BaseValueFieldListVM>();
                // Every group appends its selected items into the one shared list.
                vm.Groups.ForEach(x => x.GetSelectedItems(selection));

                // Group nodes in the selection are dropped, and only value field items add their
                // Field. For example, a selection of one group and two fields yields two values.
                var values = selection.Where(x => x is ValueFieldListValueFieldVM).Select(x => ((ValueFieldListValueFieldVM)x).Field).ToList();
                // When no value fields are selected, no drag starts.
                if (values.Count > 0)
                {
                    // The data is keyed by the List<SimMultiValue> type, so a drop target must ask
                    // for that format to get the list.
                    DataObject data = new DataObject(typeof(List<SimMultiValue>), values);
                    DragDropUtils.DoDragDropLocal(this.PART_TreeView_ValueList, data, DragDropEffects.All | DragDropEffects.Link);
                }
            }
        }
    }
}
