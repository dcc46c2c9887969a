using SIMULTAN.UI.Controls.Windows;

namespace ComponentBuilder.ViewNEW.Components.Components
{
    /// <summary>
    /// Dialog that asks for the page of a document
    /// </summary>
    public partial class PageSelectionDialog : DTOkCancelDialog
    {
        /// <summary>
        /// Creates a new <see cref="PageSelectionDialog"/>
        /// </summary>
        /// <param name="vm">The view model</param>
        public PageSelectionDialog(PageSelectionDialogVM vm)
        {
            this.DataContext = vm;

            InitializeComponent();
        }
    }
}
