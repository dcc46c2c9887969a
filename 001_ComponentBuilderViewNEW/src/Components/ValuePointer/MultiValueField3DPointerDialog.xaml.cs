/*
 * Code-behind for the 3D field pointer dialog, which sets the given view model as data context
 * before building the view.
 */
using SIMULTAN.UI.Controls.Windows;

namespace ComponentBuilder.ViewNEW.Components.ValuePointer
{
    public partial class MultiValueField3DPointerDialog : DTOkCancelDialog
    {
        public MultiValueField3DPointerDialog(MultiValueField3DPointerDialogVM vm)
        {
            this.DataContext = vm;
            InitializeComponent();
        }
    }
}
