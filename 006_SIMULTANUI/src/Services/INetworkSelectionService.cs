using SIMULTAN.Data.FlowNetworks;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI.Filters;
using System.Collections.Generic;
using System.Windows;

namespace SIMULTAN.UI.Services
{
    /// <summary>
    /// Lets the user choose a flow network of the project
    /// </summary>
    public interface INetworkSelectionService
    {
        /// <summary>
        /// Asks the user for a flow network
        /// </summary>
        /// <param name="filters">Decide which networks are offered. All filters have to match. Null offers all</param>
        /// <param name="currentNetwork">The network selected at first, or null</param>
        /// <param name="owner">The window the dialog belongs to. When null, the service's own window is used</param>
        /// <returns>The chosen network, or null when the user cancelled</returns>
        SimFlowNetwork SelectNetwork(IEnumerable<IFilter<INetwork>> filters = null, SimFlowNetwork currentNetwork = null, Window owner = null);
    }

    /// <summary>
    /// Lets the user choose a network (flow network or simulation network) of the project
    /// </summary>
    public interface ISimNetworkSelectionService
    {
        /// <summary>
        /// Asks the user for a network
        /// </summary>
        /// <param name="filters">Decide which networks are offered. All filters have to match. Null offers all</param>
        /// <param name="currentNetwork">The network selected at first, or null</param>
        /// <param name="owner">The window the dialog belongs to. When null, the service's own window is used</param>
        /// <returns>The chosen network, or null when the user cancelled</returns>
        INetwork SelectNetwork(IEnumerable<IFilter<INetwork>> filters = null, INetwork currentNetwork = null, Window owner = null);
    }
}
