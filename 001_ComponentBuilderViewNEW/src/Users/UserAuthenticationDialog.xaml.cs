using SIMULTAN.UI.Controls.Windows;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.Users
{
    /// <summary>
    /// Interaction logic for UserAuthenticationDialog.xaml
    /// </summary>
    public partial class UserAuthenticationDialog : DTOkCancelDialog
    {
        private UserAuthenticationDialogVM vm;

        /// <summary>
        /// Creates a new <see cref="UserAuthenticationDialog"/>
        /// </summary>
        /// <param name="vm">The view model of the dialog</param>
        public UserAuthenticationDialog(UserAuthenticationDialogVM vm)
        {
            this.vm = vm;
            InitializeComponent();
            this.DataContext = vm;
            this.Loaded += (s, e) => PART_Username.Focus();
        }

        /// <summary>
        /// The dialog closes with OK only after a successful login; a wrong login keeps it open
        /// </summary>
        private void Dialog_Closing(object sender, CancelEventArgs e)
        {
            if (this.WindowDialogResult == true && !this.vm.Authenticate(PART_Password.Password))
            {
                this.WindowDialogResult = null;
                PART_Password.Clear();
                e.Cancel = true;
            }
        }
    }
}
