/*
 * User list code-behind that passes each filter box search to the UserListVM in DataContext.
 */
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.Users
{
    /// <summary>
    /// Interaction logic for UserListWidget.xaml
    /// </summary>
    public partial class UserListWidget : UserControl
    {
        public UserListWidget()
        {
            InitializeComponent();
        }

        private void PART_FilterBox_Search(object sender, SIMULTAN.UI.Controls.SearchEventArgs e)
        {
            // Nothing happens when DataContext is no UserListVM. The search string and highlight
            // regex are passed on unchanged.
            if (this.DataContext is UserListVM vm)
                vm.Filter(e.SearchString, e.HighlightRegex);
        }
    }
}
