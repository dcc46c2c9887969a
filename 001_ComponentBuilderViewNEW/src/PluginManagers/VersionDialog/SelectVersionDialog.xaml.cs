using SIMULTAN.UI.Controls.Windows;

namespace ComponentBuilder.ViewNEW.PluginManagers.VersionDialog
{
    /// <summary>
    /// Interaction logic for SelectVersionDialog.xaml
    /// </summary>
    public partial class SelectVersionDialog : DTOkCancelDialog
    {
        /// <summary>
        /// Creates a new dialog that lets the user select one of the versions of the view model
        /// </summary>
        /// <param name="vm">The view model holding the versions</param>
        public SelectVersionDialog(BaseVersionDialogVM vm)
        {
            this.DataContext = vm;
            InitializeComponent();
        }
    }
}
