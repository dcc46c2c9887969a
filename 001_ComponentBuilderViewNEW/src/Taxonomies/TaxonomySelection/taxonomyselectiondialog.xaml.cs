/*
 * Code-behind for a taxonomy picking dialog that passes search input and tree selection changes on
 * to its view model. InitView runs before InitializeComponent, so the current entry's path is
 * already expanded and selected when the view is built.
 */
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.Behaviours;
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Controls.Windows;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Taxonomies.TaxonomySelection
{
    /// <summary>
    /// Interaction logic for TaxonomySelectionDialog.xaml
    /// </summary>
    public partial class TaxonomySelectionDialog : DTOkCancelDialog, IDragCommandSource
    {
        private TaxonomySelectionDialogVM VM { get => this.DataContext as TaxonomySelectionDialogVM; }

        public ICommand StartDragCommand => null;

        public TaxonomySelectionDialog(TaxonomySelectionDialogVM vm)
        {
            this.DataContext = vm;
            vm.InitView();
            this.InitializeComponent();
        }

        private void SearchTextBox_Search(object sender, SearchEventArgs e)
        {
            // An empty search clears both the filter and the highlighting by passing null for
            // each.
            if (string.IsNullOrEmpty(e.SearchString))
            {
                this.VM?.Filter(null, null);
                return;
            }

            this.VM?.Filter(new TaxonomyRegexFilter(e.MatchRegex), e.HighlightRegex);

        }

        private void TaxonomyListTreeWidget_MultiSelectionChanged(object sender, MultiSelectionChangedEventArgs e)
        {
            this.VM?.OnSelectionChanged(e.Reason);
        }
    }
}
