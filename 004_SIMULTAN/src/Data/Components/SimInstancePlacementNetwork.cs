using SIMULTAN.Data.FlowNetworks;
using System;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Places an instance on a node or an edge of a flow network
    /// </summary>
    public class SimInstancePlacementNetwork : SimInstancePlacement
    {
        /// <summary>
        /// The network element (node or edge) the instance is placed on
        /// </summary>
        public SimFlowNetworkElement NetworkElement { get; }

        /// <summary>
        /// Initializes a new instance of the SimInstancePlacementNetwork class
        /// </summary>
        /// <param name="networkElement">The network element</param>
        /// <param name="instanceType">The kind of element (<see cref="SimInstanceType.SimulationNetworkNode"/> or
        /// <see cref="SimInstanceType.SimulationNetworkEdge"/>)</param>
        public SimInstancePlacementNetwork(SimFlowNetworkElement networkElement, SimInstanceType instanceType) : base(instanceType)
        {
            this.NetworkElement = networkElement ?? throw new ArgumentNullException(nameof(networkElement));
        }

        /// <inheritdoc />
        protected override void OnInstanceChanged(SimComponentInstance oldInstance, SimComponentInstance newInstance)
        {
            NetworkElement.OnInstancePlacementChanged(oldInstance, newInstance);
        }
    }
}
