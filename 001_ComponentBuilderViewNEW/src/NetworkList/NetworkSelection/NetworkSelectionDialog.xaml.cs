using System.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.NetworkList.NetworkSelection
{
    /// <summary>
    /// Interaction logic for NetworkSelectionDialog.xaml
    /// </summary>
    public partial class NetworkSelectionDialog : SIMULTAN.UI.Controls.Windows.DTOkCancelDialog
    {
        /// <summary>
        /// ViewModel of the dialog
        /// </summary>
        private NetworkSelectionDialogVM VM => (NetworkSelectionDialogVM)this.DataContext;

        /// <summary>
        /// Creates a new dialog
        /// </summary>
        /// <param name="vm"></param>
        public NetworkSelectionDialog(NetworkSelectionDialogVM vm)
        {
            this.DataContext = vm;
            // The expansion and selection are set on the view models before the XAML is loaded, so
            // the tree already shows them when it first binds.
            vm.InitView();
            this.InitializeComponent();
        }

        /// <summary>
        /// Called when the user triggers a search
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchTextBox_Search(object sender, SIMULTAN.UI.Controls.SearchEventArgs e)
        {
            if (string.IsNullOrEmpty(e.SearchString))
            {
                // An empty search falls back to AdditionalFilter alone, so the restriction set by
                // the caller stays active.
                VM?.Filter(VM.AdditionalFilter, null);
            }
            else
            {
                // The search filter wraps AdditionalFilter, so an entry must pass both.
                VM?.Filter(new NetworkListRegexFilter(e.MatchRegex, VM.AdditionalFilter), e.HighlightRegex);
            }
        }

        /// <summary>
        /// Called when the selection in the tree view changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NetworkListTreeWidget_MultiSelectionChanged(object sender, SIMULTAN.UI.Controls.FastTreeView.MultiSelectionChangedEventArgs e)
        {
            ((NetworkSelectionDialogVM)this.DataContext).OnSelectionChanged(e.Reason);
        }
    }
}
