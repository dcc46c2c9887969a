using SIMULTAN.UI.Controls.Windows;

namespace ComponentBuilder.ViewNEW.Components.ValuePointer
{
    public partial class FunctionValuePointerDialog : DTOkCancelDialog
    {
        /// <summary>
        /// DataContext is set before InitializeComponent so bindings resolve against the view
        /// model.
        /// </summary>
        public FunctionValuePointerDialog(FunctionValuePointerDialogVM vm)
        {
            this.DataContext = vm;

            InitializeComponent();
        }
    }
}
