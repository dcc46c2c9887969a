/*
 * Code-behind for an OK/Cancel dialog in which a value field is picked from a filterable tree. The
 * view model passed to the constructor becomes the DataContext, and tree selection changes and
 * search text are forwarded to it. Searches wrap the match regex in a ValueFieldRegexFilter, which
 * matches read-only field names and never group nodes.
 */
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Controls.Windows;
using SIMULTAN.UI.Controls;
using System.Windows;

namespace ComponentBuilder.ViewNEW.ValueFields.ValueFieldSelection
{
    /// <summary>
    /// A filterable list of value fields
    /// </summary>
    public partial class SelectValueFieldDialog : DTOkCancelDialog
    {
        /// <summary>
        /// The view model
        /// </summary>
        public SelectValueFieldDialogVM VM => this.DataContext as SelectValueFieldDialogVM;

        /// <summary>
        /// Creates a new <see cref="SelectValueFieldDialog"/>
        /// </summary>
        public SelectValueFieldDialog(SelectValueFieldDialogVM vm)
        {
            this.InitializeComponent();
            this.DataContext = vm;

            this.Loaded += SelectValueFieldDialog_Loaded;
        }

        private void SelectValueFieldDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus moves to the tree once the dialog has loaded, so the keyboard acts on the list
            // right away.
            this.PART_TreeView_ValueList.Focus();
        }

        private void PART_FilterBox_Search(object sender, SearchEventArgs e)
        {
            if (string.IsNullOrEmpty(e.SearchString))
            {
                this.VM?.Filter(null, null);
                return;
            }

            this.VM?.Filter(new ValueFieldRegexFilter(e.MatchRegex), e.HighlightRegex);
        }

        private void PART_TreeView_ValueList_MultiSelectionChanged(object sender, MultiSelectionChangedEventArgs e)
        {
            this.VM.SelectionChanged();
        }
    }
}
