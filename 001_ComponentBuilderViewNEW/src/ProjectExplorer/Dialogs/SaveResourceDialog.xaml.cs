using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using SIMULTAN.UI.Controls.Windows;

namespace ComponentBuilder.ViewNEW.ProjectExplorer.Dialogs
{
    /// <summary>
    /// A dialog for saving resources
    /// </summary>
    public partial class SaveResourceDialog : DTOkCancelDialog
    {
        /// <summary>
        /// Valid only after the constructor has set the DataContext.
        /// </summary>
        private SaveResourceDialogVM VM { get { return (SaveResourceDialogVM)this.DataContext; } }

        /// <summary>
        /// Creates a new dialog
        /// </summary>
        /// <param name="vm">The dialog's view model</param>
        public SaveResourceDialog(SaveResourceDialogVM vm)
        {
            // The DataContext is set before InitializeComponent so bindings resolve on first load.
            this.DataContext = vm;
            InitializeComponent();
            // The view model uses this window as the owner of its overwrite confirmation.
            vm.DialogWindow = this;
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
        /// Event handler for performing checks while closing the window
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event data</param>
        private void DTOkCancelDialog_Closing(object sender, CancelEventArgs e)
        {
            // Only OK runs validation; cancelling closes without checks.
            if (WindowDialogResult == true)
            {
                // A failed or declined validation keeps the dialog open and puts focus back in the
                // name box.
                e.Cancel = !VM.ValidateFilename();
                PART_TextBox_Name.Focus();
                Keyboard.Focus(PART_TextBox_Name);
            }
        }

        /// <summary>
        /// Event handler for performing stuff once the window is loaded
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event data</param>
        private void DTOkCancelDialog_Loaded(object sender, RoutedEventArgs e)
        {
            PART_TextBox_Name.Focus();
            Keyboard.Focus(PART_TextBox_Name);
        }

        /// <summary>
        /// Event handler for double-clicking resources in the list view
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event data</param>
        private void ResourceListWidget_ItemDoubleClicked(object sender, MouseButtonEventArgs e)
        {
            // OK runs the closing validation, so a double-click can still be rejected.
            this.OK();
        }
    }
}
