/*
 * Code-behind for the instance viewer control; it forwards tree selection changes and search box
 * input to the view model held in DataContext.
 */
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.FastTreeView;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.InstanceViewer
{
    /// <summary>
    /// Interaction logic for InstanceViewerWidget.xaml
    /// </summary>
    public partial class InstanceViewerWidget : UserControl
    {
        /// <summary>
        /// The cast yields null when DataContext is unset and throws when it holds another type.
        /// </summary>
        public InstanceViewerWidgetVM VM => (InstanceViewerWidgetVM)this.DataContext;

        public InstanceViewerWidget()
        {
            InitializeComponent();
        }

        private void TreeView_MultiSelectionChanged(object sender, MultiSelectionChangedEventArgs e)
        {
            // The event arguments are not passed on; the view model is only told that the
            // selection changed.
            this.VM.OnSelectionChanged();
        }

        private void PART_FilterBox_Search(object sender, SearchEventArgs e)
        {
            // Null or empty search text clears the filter by passing nulls; otherwise a new regex
            // filter is built from the match regex and passed on with the highlight regex.
            if (string.IsNullOrEmpty(e.SearchString))
            {
                VM?.Filter(null, null);
            }
            else
            {
                VM?.Filter(new InstanceViewerRegexFilter(e.MatchRegex), e.HighlightRegex);
            }
        }
    }
}
