/*
 * Code-behind for an OK/Cancel dialog. Each time the editor selection changes, it passes the newly
 * selected item to the view model in its DataContext and then refreshes the layout.
 */
using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI.Controls.Windows;
using System.Windows;
using System.Windows.Controls;

namespace SIMULTAN.UI.Controls.MultiValueControls
{
    /// <summary>
    /// Interaction logic for BulkEditColandRowHeadersDialog.xaml
    /// </summary>
    public partial class BulkEditColandRowHeadersDialog : DTOkCancelDialog
    {
        /// <summary>
        /// creates a new BulkEditColandRowHeadersDialog
        /// </summary>
        public BulkEditColandRowHeadersDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the first entry of AddedItems is forwarded to the view model. UpdateLayout then
        /// runs measure and arrange synchronously instead of waiting for the next layout pass.
        /// </summary>
        private void EditorSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (this.DataContext as BulkEditColandRowHeadersDialogVM).OnSelectionChanged(e.AddedItems[0]);

            UpdateLayout();
        }
    }
}
