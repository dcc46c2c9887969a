using System.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.Components.DeleteDialog
{
    /// <summary>
    /// Interaction logic for DeleteDialogWindow.xaml
    /// </summary>
    public partial class DeleteDialogWindow : SIMULTAN.UI.Controls.Windows.DTOkCancelDialog
    {
        /// <summary>
        /// Create a new delete dialog
        /// </summary>
        /// <param name="vm">The VM for this dialogs</param>
        public DeleteDialogWindow(BaseDeleteDialogVM vm)
        {
            // The DataContext is set before InitializeComponent so that the XAML bindings find the
            // VM as they are built.
            this.DataContext = vm;
            InitializeComponent();
        }
    }
}
