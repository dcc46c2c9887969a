using SIMULTAN.UI.Controls.Windows;
using System;

namespace ComponentBuilder.ViewNEW.Components.ValuePointer
{
    public partial class BigTableValuePointerDialog : DTOkCancelDialog
    {
        /// <summary>
        /// DataContext is set before InitializeComponent so the bindings see the view model from
        /// the start.
        /// </summary>
        public BigTableValuePointerDialog(BigTableValuePointerDialogVM vm)
        {
            this.DataContext = vm;

            InitializeComponent();
        }

        /// <summary>
        /// Double-clicking a cell confirms the dialog at once, using the selection already bound to
        /// the view model.
        /// </summary>
        private void MultiValueBigTableControl_ValueDoubleClick(object sender, EventArgs e)
        {
            OK(); //If the user Double clicked a value, OK the Dialog
        }
    }
}
