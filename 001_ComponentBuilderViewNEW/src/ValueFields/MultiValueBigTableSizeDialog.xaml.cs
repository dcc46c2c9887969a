using SIMULTAN.UI.Controls.Windows;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// Dialog in which the number of rows and columns of a table is changed
    /// </summary>
    public partial class MultiValueBigTableSizeDialog : DTOkCancelDialog
    {
        private MultiValueBigTableSizeDialogVM vm;

        /// <summary>
        /// Creates a new <see cref="MultiValueBigTableSizeDialog"/>
        /// </summary>
        /// <param name="vm">The view model of the dialog</param>
        public MultiValueBigTableSizeDialog(MultiValueBigTableSizeDialogVM vm)
        {
            this.vm = vm;
            this.DataContext = vm;
            InitializeComponent();
        }

        private void Dialog_Closing(object sender, CancelEventArgs e)
        {
            // The dialog stays open while the size is not accepted
            if (this.WindowDialogResult == true && !this.vm.Validate())
            {
                this.WindowDialogResult = null;
                e.Cancel = true;
            }
        }
    }
}
