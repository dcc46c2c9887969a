using System.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.NetworkList
{
    /// <summary>
    /// Interaction logic for NetworklistWidget.xaml
    /// </summary>
    public partial class NetworklistWidget : UserControl
    {
        /// <summary>
        /// ViewModel of the widget (same object as the DataContext)
        /// </summary>
        private NetworkListVM VM { get { return this.DataContext as NetworkListVM; } }

        /// <summary>
        /// Creates a new network list control
        /// </summary>
        public NetworklistWidget()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called when the user selects other vms in the tree view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeView_MultiSelectionChanged(object sender, SIMULTAN.UI.Controls.FastTreeView.MultiSelectionChangedEventArgs e)
        {
            // A DataContext that is missing or of another type is ignored, so the selection change
            // is not forwarded.
            if (this.DataContext is NetworkListVM networkList)
            {
                networkList.OnSelectionChanged();
            }
        }

        /// <summary>
        /// Called when the user enters a search string and triggers a search
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PART_FilterBox_Search(object sender, SIMULTAN.UI.Controls.SearchEventArgs e)
        {
            // An empty search passes null for both the filter and the highlight, which removes any
            // search filter and any highlighting.
            if (string.IsNullOrEmpty(e.SearchString))
            {
                VM?.Filter(null, null);
            }
            else
            {
                // The second argument is null because this list has no extra filter to combine
                // with, unlike the selection dialog.
                VM?.Filter(new NetworkListRegexFilter(e.MatchRegex, null), e.HighlightRegex);
            }
        }
    }
}
