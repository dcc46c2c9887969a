using ComponentBuilder.ViewNEW.MainWindowContent;
using ComponentBuilder.ViewNEW.NetworkList;
using ComponentBuilder.ViewNEW.NetworkList.NetworkSelection;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Services;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.Services
{
    /// <summary>
    /// Allows to search for and select a network in the <see cref="SIMULTAN.Data.SimNetworks.SimNetwork"/> network <see cref="NetworkSelectionDialog"/>
    /// </summary>
    public class SimNetworkSelectionService : ISimNetworkSelectionService
    {
        private Window defaultOwner;
        private MainWindowVM mainWindowVM;

        /// <summary>
        /// Creates a new NetworkSelectionService instance
        /// </summary>
        /// <param name="mainWindowVM">The mainwindow vm</param>
        /// <param name="defaultOwner">The default owner window (or null)</param>
        public SimNetworkSelectionService(MainWindowVM mainWindowVM, Window defaultOwner)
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
        public SIMULTAN.Data.SimNetworks.INetwork SelectNetwork(IEnumerable<IFilter<SIMULTAN.Data.SimNetworks.INetwork>> filters = null, SIMULTAN.Data.SimNetworks.INetwork currentNetwork = null, Window owner = null)
        {
            NetworkSelectionDialogVM vm = new NetworkSelectionDialogVM(mainWindowVM);
            // May be null, in which case no network is preselected.
            vm.CurrentNetwork = currentNetwork;

            if (filters != null)
            {
                // Filters are chained: each new filter wraps the previous one. An empty sequence
                // leaves the filter null.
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

            if (owner != null)
                dlg.Owner = owner;
            else
                dlg.Owner = defaultOwner;

            var res = dlg.ShowWindowDialog();

            if (res == true)
            {
                if (vm.NetworkListVM.SelectedNetworks.Count > 0)
                {
                    // Only the first selected entry is considered; unlike the flow network service
                    // it is not filtered by type first.
                    var first = vm.NetworkListVM.SelectedNetworks.FirstOrDefault();

                    // Either kind of list entry is returned as INetwork; any other entry type
                    // yields null.
                    if (first is SimNetworkListNetworkVM simNetwork)
                    {
                        return simNetwork.Network;
                    }
                    else if (first is NetworkListNetworkVM flowNetwork)
                    {
                        return flowNetwork.Network;
                    }
                }
            }
            return null;
        }
    }
}
