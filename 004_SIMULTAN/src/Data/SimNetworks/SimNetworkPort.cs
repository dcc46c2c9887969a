using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.SimNetworks
{
    /// <summary>
    /// An input or output port of a <see cref="SimNetworkBlock"/> or of a nested <see cref="SimNetwork"/>.
    /// Ports are joined by <see cref="SimNetworkConnector"/>s.
    /// </summary>
    public class SimNetworkPort : BaseSimNetworkElement, IElementWithComponent
    {
        #region Properties

        /// <summary>
        /// Whether the port is an input or an output
        /// </summary>
        public PortType PortType { get; }

        /// <summary>
        /// The block or network the port belongs to
        /// </summary>
        public BaseSimNetworkElement ParentNetworkElement
        {
            get { return parentNetworkElement; }
            internal set
            {
                if (parentNetworkElement != value)
                {
                    parentNetworkElement = value;
                    NotifyPropertyChanged(nameof(ParentNetworkElement));
                    NotifyPropertyChanged(nameof(ParentNetwork));
                }
            }
        }
        private BaseSimNetworkElement parentNetworkElement;

        /// <summary>
        /// The network that holds the element of this port
        /// </summary>
        public override SimNetwork ParentNetwork => ParentNetworkElement?.ParentNetwork;

        /// <summary>
        /// The connectors that start or end at this port
        /// </summary>
        public IEnumerable<SimNetworkConnector> Connectors => connectors;
        private readonly List<SimNetworkConnector> connectors = new List<SimNetworkConnector>();

        /// <summary>
        /// True when at least one connector starts or ends at this port
        /// </summary>
        public bool IsConnected => connectors.Count > 0;

        /// <summary>
        /// The instance placed on this port: an instance of the port's component, a child of the component assigned
        /// to the port's block
        /// </summary>
        public SimComponentInstance ComponentInstance
        {
            get { return componentInstance; }
            internal set
            {
                if (componentInstance != value)
                {
                    componentInstance = value;
                    NotifyPropertyChanged(nameof(ComponentInstance));
                }
            }
        }
        private SimComponentInstance componentInstance;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimNetworkPort class
        /// </summary>
        /// <param name="type">Input or output</param>
        /// <param name="name">The name of the port</param>
        /// <param name="position">The position of the port relative to its element</param>
        public SimNetworkPort(PortType type, string name = "", SimPoint position = default(SimPoint)) : base(name, position)
        {
            this.PortType = type;
        }

        #endregion

        #region Connections

        /// <summary>
        /// Connects this port with another port. The connector is added to the network both ports can be reached from:
        /// the network holding both elements, or the nested network when one of the ports belongs to that network itself.
        /// </summary>
        /// <param name="target">The other port</param>
        /// <returns>The new connector, null when the ports cannot be connected (same port, two ports of one block, or no common network)</returns>
        public SimNetworkConnector ConnectTo(SimNetworkPort target)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            if (target == this || (target.ParentNetworkElement == this.ParentNetworkElement && !(ParentNetworkElement is SimNetwork)))
                return null;

            var network = FindCommonNetwork(this, target);
            if (network == null)
                return null;
            if (network.ContainedConnectors.Any(x => (x.Source == this && x.Target == target) || (x.Source == target && x.Target == this)))
                return null;

            var connector = new SimNetworkConnector(this, target);
            network.ContainedConnectors.Add(connector);
            return connector;
        }

        /// <summary>
        /// Removes all connectors that start or end at this port from their networks
        /// </summary>
        public void RemoveConnections()
        {
            foreach (var connector in connectors.ToList())
                connector.ParentNetwork?.ContainedConnectors.Remove(connector);
        }

        /// <summary>
        /// The networks from which a port can be connected: the network holding its element, and the element itself
        /// when the port belongs to a nested network (its inside)
        /// </summary>
        private static IEnumerable<SimNetwork> ReachableNetworks(SimNetworkPort port)
        {
            if (port.ParentNetwork != null)
                yield return port.ParentNetwork;
            if (port.ParentNetworkElement is SimNetwork own)
                yield return own;
        }

        internal static bool CanReach(SimNetworkPort port, SimNetwork network)
        {
            return ReachableNetworks(port).Contains(network);
        }

        internal static SimNetwork FindCommonNetwork(SimNetworkPort source, SimNetworkPort target)
        {
            return ReachableNetworks(source).Intersect(ReachableNetworks(target)).FirstOrDefault();
        }

        internal void AttachConnector(SimNetworkConnector connector)
        {
            connectors.Add(connector);
            NotifyPropertyChanged(nameof(IsConnected));
            NotifyPropertyChanged(nameof(Connectors));
        }

        internal void DetachConnector(SimNetworkConnector connector)
        {
            if (connectors.Remove(connector))
            {
                NotifyPropertyChanged(nameof(IsConnected));
                NotifyPropertyChanged(nameof(Connectors));
            }
        }

        #endregion

        #region Components

        /// <inheritdoc />
        internal override void OnInstancePlacementChanged(SimComponentInstance oldInstance, SimComponentInstance newInstance)
        {
            if (newInstance != null)
                ComponentInstance = newInstance;
            else if (ComponentInstance == oldInstance)
                ComponentInstance = null;
        }

        /// <inheritdoc />
        internal override void RemoveInstance()
        {
            if (ComponentInstance != null)
            {
                var instance = ComponentInstance;
                ComponentInstance = null;
                instance.Component?.Instances.Remove(instance);
            }
        }

        #endregion
    }
}
