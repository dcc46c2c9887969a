using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Filters;
using ComponentBuilder.ViewNEW.NetworkList;
using ComponentBuilder.ViewNEW.NetworkList.NetworkSelection;
using SIMULTAN.Data.FlowNetworks;
using ComponentBuilder.ViewNEW.MainWindowContent;

namespace ComponentBuilder.ViewNEW.Services
{
    /// <summary>
    /// Allows to search for and select a network in the <see cref="SIMULTAN.Data.FlowNetworks.SimFlowNetwork"/> network <see cref="NetworkSelectionDialog"/>
    /// </summary>
    public class NetworkSelectionService : INetworkSelectionService
    {
        private Window defaultOwner;
        private MainWindowVM mainWindowVM;

        /// <summary>
        /// Creates a new NetworkSelectionService instance
        /// </summary>
        /// <param name="mainWindowVM">The mainwindow vm</param>
        /// <param name="defaultOwner">The default owner window (or null)</param>
        public NetworkSelectionService(MainWindowVM mainWindowVM, Window defaultOwner)
        {
            this.mainWindowVM = mainWindowVM;
            this.defaultOwner = defaultOwner;
        }

        /// <summary>
        /// Shows the selection dialog
        /// </summary>
        /// <param name="filters">The filters to fulfill</param>
        /// <param name="currentNetwork">The currently selected network</param>
        /// <param name="owner">The owner of the window (or null) the default one will be used</param>
        /// <returns>The selected network</returns>
        public SimFlowNetwork SelectNetwork(IEnumerable<IFilter<SIMULTAN.Data.SimNetworks.INetwork>> filters = null, SimFlowNetwork currentNetwork = null, Window owner = null)
        {
            NetworkSelectionDialogVM vm = new NetworkSelectionDialogVM(mainWindowVM);
            // May be null, in which case no network is preselected.
            vm.CurrentNetwork = currentNetwork;

            if (filters != null)
            {
                // Filters are chained: each new filter wraps the previous one, so the last filter
                // in the sequence is the outermost. An empty sequence leaves the filter null.
                NetworkListNetworkFilter additionalFilter = null;
                foreach (var it in filters)
                {
                    additionalFilter = new NetworkListNetworkFilter(it, additionalFilter); 
                }
                // The same chain restricts both which networks are listed and which can be
                // selected.
                vm.AdditionalFilter = additionalFilter;
                vm.SelectionFilter = additionalFilter;
            }

            var dlg = new NetworkSelectionDialog(vm);

            // A null owner falls back to the window passed at construction.
            if (owner != null)
                dlg.Owner = owner;
            else
                dlg.Owner = defaultOwner;

            var res = dlg.ShowWindowDialog();
            
            // A canceled dialog or an empty selection returns null.
            if (res == true)
            {
                if (vm.NetworkListVM.SelectedNetworks.Count > 0)
                {
                    // The first selected entry of type NetworkListNetworkVM is taken; entries of
                    // other types are skipped.
                    return (vm.NetworkListVM.SelectedNetworks.FirstOrDefault(t => t is NetworkListNetworkVM) as NetworkListNetworkVM)?.Network;
                }
            }
            return null;
        }
    }
}
