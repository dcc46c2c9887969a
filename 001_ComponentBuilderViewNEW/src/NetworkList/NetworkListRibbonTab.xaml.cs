/*
 * Ribbon tab code-behind whose button opens the network selection dialog as a modal window. The
 * tab's DataContext must be a NetworkListVM.
 */
using SIMULTAN.UI.Controls.Windows;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ComponentBuilder.ViewNEW.NetworkList.NetworkSelection;

namespace ComponentBuilder.ViewNEW.NetworkList
{
    /// <summary>
    /// Interaction logic for NetworkListRibbonTab.xaml
    /// </summary>
    public partial class NetworkListRibbonTab : Fluent.RibbonTabItem
    {
        public NetworkListRibbonTab()
        {
            InitializeComponent();
        }



        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var networkSelectionDialogVM = new NetworkSelectionDialogVM(((NetworkListVM)this.DataContext).MainWindowVM);
            NetworkListVM viewModel = (NetworkListVM)this.DataContext;
            // The dialog starts at the first selected flow network. CurrentNetwork stays unset
            // when the selection is empty, and it is null when the selection holds only other
            // entry types.
            if (viewModel.SelectedNetworks.Count > 0)
                networkSelectionDialogVM.CurrentNetwork = ((NetworkListNetworkVM)viewModel.SelectedNetworks.FirstOrDefault(t => t is NetworkListNetworkVM))?.Network;
            new NetworkSelection.NetworkSelectionDialog(networkSelectionDialogVM).ShowWindowDialog();
        }
    }
}
