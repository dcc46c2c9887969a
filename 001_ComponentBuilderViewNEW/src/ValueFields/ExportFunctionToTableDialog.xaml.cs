using Microsoft.Win32;
using SIMULTAN;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Exceptions;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.DragDrop;
using SIMULTAN.UI.Controls.Windows;
using SIMULTAN.UI.Data;
using SIMULTAN.UI.Utils;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    public partial class ExportFunctionToTableDialog : DTOkCancelDialog
    {
        public ExportFunctionToTableDialog(ExportFunctionToTableDialogVM vm)
        {
            // Set before InitializeComponent so bindings resolve against the view model from the
            // start.
            this.DataContext = vm;
            InitializeComponent();
        }

        private void DTOkCancelDialog_Closing(object sender, CancelEventArgs e)
        {
            // Only an OK close is validated; cancel always closes.
            if (this.WindowDialogResult ?? false)
            {
                var validRes = ((ExportFunctionToTableDialogVM)this.DataContext).Validate();

                // Invalid input keeps the dialog open, unless the result asks for it to close
                // anyway, in which case it closes as cancelled.
                e.Cancel = !validRes.IsValid;
                if (validRes.WindowShouldBeClosed) this.WindowDialogResult = false;
            }
        }
    }
}
