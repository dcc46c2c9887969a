using SIMULTAN.Data.SimNetworks;
using System;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Places an instance on a block or a port of a simulation network
    /// </summary>
    public class SimInstancePlacementSimNetwork : SimInstancePlacement
    {
        /// <summary>
        /// The network element (block or port) the instance is placed on
        /// </summary>
        public BaseSimNetworkElement NetworkElement { get; }

        /// <summary>
        /// Initializes a new instance of the SimInstancePlacementSimNetwork class
        /// </summary>
        /// <param name="networkElement">The network element</param>
        /// <param name="instanceType">The kind of element (<see cref="SimInstanceType.SimulationNetworkBlock"/>,
        /// <see cref="SimInstanceType.InPort"/> or <see cref="SimInstanceType.OutPort"/>)</param>
        public SimInstancePlacementSimNetwork(BaseSimNetworkElement networkElement, SimInstanceType instanceType) : base(instanceType)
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
