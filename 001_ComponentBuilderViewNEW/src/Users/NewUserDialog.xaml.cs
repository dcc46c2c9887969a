using SIMULTAN.UI.Controls.Windows;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.Users
{
    /// <summary>
    /// Interaction logic for NewUserDialog.xaml
    /// </summary>
    public partial class NewUserDialog : DTOkCancelDialog
    {
        private NewUserDialogVM vm;

        /// <summary>
        /// Creates a new <see cref="NewUserDialog"/>
        /// </summary>
        /// <param name="vm">The view model of the dialog</param>
        public NewUserDialog(NewUserDialogVM vm)
        {
            this.vm = vm;
            InitializeComponent();
            this.DataContext = vm;
            this.Loaded += (s, e) => PART_Username.Focus();
        }

        private void Dialog_Closing(object sender, CancelEventArgs e)
        {
            // The dialog stays open while the input is not valid
            if (this.WindowDialogResult == true && !this.vm.Validate(PART_Password.Password, PART_RepeatPassword.Password))
            {
                this.WindowDialogResult = null;
                e.Cancel = true;
            }
        }
    }
}
