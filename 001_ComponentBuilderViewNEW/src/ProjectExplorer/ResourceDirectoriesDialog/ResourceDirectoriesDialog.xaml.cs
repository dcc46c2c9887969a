/*
 * Code-behind that ties the dialog window to a ResourceDirectoriesDialogVM. It sets the view model
 * as data context, moves keyboard focus to the directory list when the view model asks, and
 * attaches the view model to the model when the window is built. It detaches the view model when
 * the window closes and forwards list selection changes.
 */
using SIMULTAN.UI.Controls.Windows;
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.ProjectExplorer.ResourceDirectoriesDialog
{
    /// <summary>
    /// Interaction logic for ResourceDirectoriesDialog.xaml
    /// </summary>
    public partial class ResourceDirectoriesDialog : DTOkCancelDialog
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ResourceDirectoriesDialog(ResourceDirectoriesDialogVM vm)
        {
            this.DataContext = vm;
            vm.RequestFocus += Vm_RequestFocus;
            vm.Attach();
            InitializeComponent();
        }

        private void Vm_RequestFocus(object sender, EventArgs e)
        {
            this.PART_DirectoryList.Focus();
            Keyboard.Focus(this.PART_DirectoryList);
        }

        /// <summary>
        /// Called after this window is closed
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnClosed(EventArgs e)
        {
            // Detach unhooks the view model from the asset manager's path collection, so the view
            // model stops mirroring changes into a window that no longer exists.
            base.OnClosed(e);
            ((ResourceDirectoriesDialogVM)this.DataContext).Detach();
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((ResourceDirectoriesDialogVM)this.DataContext).SelectionChanged();
        }
    }
}
