using SIMULTAN.UI.Controls.Windows;
using System;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.ProjectExplorer.Dialogs
{
    /// <summary>
    /// Interaction logic for SelectResourceDialog.xaml
    /// </summary>
    public partial class SelectResourceDialog : DTOkCancelDialog
    {
        private SelectResourceDialogVM VM { get { return (SelectResourceDialogVM)this.DataContext; } }

        /// <summary>
        /// Creates a new dialog
        /// </summary>
        /// <param name="vm">The dialog's view model</param>
        public SelectResourceDialog(SelectResourceDialogVM vm)
        {
            // The DataContext is set before InitializeComponent so bindings resolve when the
            // dialog loads.
            this.DataContext = vm;
            InitializeComponent();
        }

        /// <summary>
        /// Event handler for project selection in the resource list
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event data</param>
        private void ResourceListWidget_ProjectSelectionChanged(object sender, EventArgs e)
        {
            VM.OnFolderSelectionChanged();
        }

        /// <summary>
        /// Event handler for resource selection in the resource list
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event data</param>
        private void ResourceListWidget_ResourceSelectionChanged(object sender, EventArgs e)
        {
            VM.OnResourceSelectionChanged();
        }

        /// <summary>
        /// Event handler for double-clicking resources in the list view
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event data</param>
        private void ResourceListWidget_ItemDoubleClicked(object sender, MouseButtonEventArgs e)
        {
            // A double-click confirms the dialog with the current selection, just like the OK
            // button.
            this.OK();
        }
    }
}
