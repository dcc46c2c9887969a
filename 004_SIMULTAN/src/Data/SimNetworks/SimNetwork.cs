using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SIMULTAN.Data.SimNetworks
{
    /// <summary>
    /// A simulation network: blocks and nested networks (<see cref="ContainedElements"/>) joined by connectors
    /// (<see cref="ContainedConnectors"/>) between their ports. A nested network is drawn as a block in its parent;
    /// its own <see cref="BaseSimNetworkElement.Ports"/> are reachable from the outside and from the inside.
    /// </summary>
    public class SimNetwork : BaseSimNetworkElement, INetwork
    {
        #region Properties

        /// <summary>
        /// The blocks and nested networks of this network. Removing an element deletes its connectors and the
        /// component instances placed on it.
        /// </summary>
        public ObservableCollection<BaseSimNetworkElement> ContainedElements { get; }

        /// <summary>
        /// The connectors drawn in this network
        /// </summary>
        public ObservableCollection<SimNetworkConnector> ContainedConnectors { get; }

        /// <inheritdoc />
        public bool HasParent => ParentNetwork != null;

        /// <inheritdoc />
        public int IndexOfGeometricRepFile
        {
            get { return indexOfGeometricRepFile; }
            set
            {
                if (indexOfGeometricRepFile != value)
                {
                    indexOfGeometricRepFile = value;
                    NotifyPropertyChanged(nameof(IndexOfGeometricRepFile));
                }
            }
        }
        private int indexOfGeometricRepFile = -1;

        #endregion

        #region Events

        /// <summary>
        /// Handler of the <see cref="AssociationChanged"/> event
        /// </summary>
        /// <param name="sender">The network</param>
        /// <param name="elements">The elements whose component assignment changed</param>
        public delegate void AssociationChangedEventHandler(object sender, IEnumerable<BaseSimNetworkElement> elements);

        /// <summary>
        /// Raised when components are assigned to or removed from elements of this network
        /// </summary>
        public event AssociationChangedEventHandler AssociationChanged;

        internal void OnAssociationChanged(IEnumerable<BaseSimNetworkElement> elements)
        {
            AssociationChanged?.Invoke(this, elements.ToList());
        }

        #endregion

        #region Collections

        private class SimNetworkElementCollection : ObservableCollection<BaseSimNetworkElement>
        {
            private readonly SimNetwork owner;

            internal SimNetworkElementCollection(SimNetwork owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, BaseSimNetworkElement item)
            {
                CheckAdd(item);
                base.InsertItem(index, item);
                owner.OnElementAdded(item);
            }

            protected override void RemoveItem(int index)
            {
                var item = this[index];
                owner.OnElementRemoving(item);
                base.RemoveItem(index);
            }

            protected override void SetItem(int index, BaseSimNetworkElement item)
            {
                CheckAdd(item);
                owner.OnElementRemoving(this[index]);
                base.SetItem(index, item);
                owner.OnElementAdded(item);
            }

            protected override void ClearItems()
            {
                foreach (var item in this.ToList())
                    owner.OnElementRemoving(item);
                base.ClearItems();
            }

            private void CheckAdd(BaseSimNetworkElement item)
            {
                if (item == null)
                    throw new ArgumentNullException(nameof(item));
                if (item is SimNetworkPort)
                    throw new ArgumentException("Ports belong to the Ports of a block or network");
                if (item.ParentNetwork != null || (item is SimNetwork network && network.Factory != null))
                    throw new ArgumentException("The element already belongs to a network");
                for (var ancestor = owner; ancestor != null; ancestor = ancestor.ParentNetwork)
                {
                    if (ancestor == item)
                        throw new ArgumentException("A network cannot contain itself");
                }
            }
        }

        private class SimNetworkConnectorCollection : ObservableCollection<SimNetworkConnector>
        {
            private readonly SimNetwork owner;

            internal SimNetworkConnectorCollection(SimNetwork owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, SimNetworkConnector item)
            {
                CheckAdd(item);
                base.InsertItem(index, item);
                owner.OnConnectorAdded(item);
            }

            protected override void RemoveItem(int index)
            {
                var item = this[index];
                base.RemoveItem(index);
                owner.OnConnectorRemoved(item);
            }

            protected override void SetItem(int index, SimNetworkConnector item)
            {
                CheckAdd(item);
                var old = this[index];
                base.SetItem(index, item);
                owner.OnConnectorRemoved(old);
                owner.OnConnectorAdded(item);
            }

            protected override void ClearItems()
            {
                var old = this.ToList();
                base.ClearItems();
                foreach (var item in old)
                    owner.OnConnectorRemoved(item);
            }

            private void CheckAdd(SimNetworkConnector item)
            {
                if (item == null)
                    throw new ArgumentNullException(nameof(item));
                if (item.ParentNetwork != null)
                    throw new ArgumentException("The connector already belongs to a network");
                if (!SimNetworkPort.CanReach(item.Source, owner) || !SimNetworkPort.CanReach(item.Target, owner))
                    throw new ArgumentException("The ports of the connector cannot be reached from this network");
            }
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimNetwork class
        /// </summary>
        /// <param name="name">The name of the network</param>
        public SimNetwork(string name) : this(name, new SimPoint(0, 0)) { }

        /// <summary>
        /// Initializes a new instance of the SimNetwork class
        /// </summary>
        /// <param name="name">The name of the network</param>
        /// <param name="position">The position of the network when it is drawn as a block in its parent</param>
        public SimNetwork(string name, SimPoint position) : base(name, position)
        {
            this.ContainedElements = new SimNetworkElementCollection(this);
            this.ContainedConnectors = new SimNetworkConnectorCollection(this);
        }

        #endregion

        #region Elements

        private void OnElementAdded(BaseSimNetworkElement element)
        {
            element.ParentNetwork = this;
            element.Factory = this.Factory;
        }

        private void OnElementRemoving(BaseSimNetworkElement element)
        {
            foreach (var port in element.Ports)
                port.RemoveConnections();
            element.RemoveInstance();
            element.Factory = null;
            element.ParentNetwork = null;
        }

        private void OnConnectorAdded(SimNetworkConnector connector)
        {
            connector.ParentNetwork = this;
            connector.Factory = this.Factory;
            connector.Source.AttachConnector(connector);
            connector.Target.AttachConnector(connector);
        }

        private void OnConnectorRemoved(SimNetworkConnector connector)
        {
            connector.Source.DetachConnector(connector);
            connector.Target.DetachConnector(connector);
            connector.Factory = null;
            connector.ParentNetwork = null;
        }

        /// <inheritdoc />
        protected override void OnFactoryChanged(SimNetworkCollection newFactory, SimNetworkCollection oldFactory)
        {
            base.OnFactoryChanged(newFactory, oldFactory);
            foreach (var element in ContainedElements)
                element.Factory = newFactory;
            foreach (var connector in ContainedConnectors)
                connector.Factory = newFactory;
        }

        /// <inheritdoc />
        internal override void RemoveInstance()
        {
            foreach (var element in ContainedElements)
                element.RemoveInstance();
            base.RemoveInstance();
        }

        /// <summary>
        /// Replaces a block by a nested network with the same name, place, size, color and ports. The connectors of the
        /// block are moved to the ports of the new network; the component assignment of the block is removed.
        /// </summary>
        /// <param name="block">The block, an element of this network</param>
        /// <returns>The new nested network</returns>
        public SimNetwork ConvertBlockToSubnetwork(SimNetworkBlock block)
        {
            if (block == null)
                throw new ArgumentNullException(nameof(block));
            if (block.ParentNetwork != this)
                throw new ArgumentException("The block is not part of this network");

            var subnetwork = new SimNetwork(block.Name, block.Position)
            {
                Description = block.Description,
                Width = block.Width,
                Height = block.Height,
                Color = block.Color,
            };
            var portMap = new Dictionary<SimNetworkPort, SimNetworkPort>();
            SimNetworkBlock.CopyPorts(block, subnetwork, portMap);

            var connectors = block.Ports.SelectMany(x => x.Connectors).Distinct().ToList();

            ContainedElements.Remove(block);
            ContainedElements.Add(subnetwork);

            foreach (var connector in connectors)
            {
                var source = portMap.TryGetValue(connector.Source, out var s) ? s : connector.Source;
                var target = portMap.TryGetValue(connector.Target, out var t) ? t : connector.Target;
                var copy = new SimNetworkConnector(source, target)
                {
                    Name = connector.Name,
                    Description = connector.Description,
                    Color = connector.Color,
                };
                foreach (var point in connector.Points)
                    copy.Points.Add(point);
                ContainedConnectors.Add(copy);
            }

            return subnetwork;
        }

        #endregion

        #region Clone

        /// <summary>
        /// Copies the network with all its elements and connectors. Components assigned to blocks are copied as well.
        /// </summary>
        /// <param name="name">The name of the copy</param>
        /// <param name="factory">The collection the copy is added to (top level copy), or null</param>
        /// <param name="parent">The network the copy is added to (nested copy), or null</param>
        /// <param name="portIds">Receives the ids of the original ports mapped to the ids of their copies (a new
        /// dictionary is used when null)</param>
        /// <returns>The copy, and the ids of the original ports mapped to the ids of their copies</returns>
        public (SimNetwork, Dictionary<SimId, SimId>) Clone(string name, SimNetworkCollection factory = null, SimNetwork parent = null,
            Dictionary<SimId, SimId> portIds = null)
        {
            var portMap = new Dictionary<SimNetworkPort, SimNetworkPort>();
            var blockMap = new Dictionary<SimNetworkBlock, SimNetworkBlock>();
            var copy = CloneUnattached(portMap, blockMap);
            copy.Name = name;

            if (factory != null)
                factory.Add(copy);
            else if (parent != null)
                parent.ContainedElements.Add(copy);

            foreach (var block in blockMap)
                SimNetworkBlock.CopyComponent(block.Key, block.Value);

            if (portIds == null)
                portIds = new Dictionary<SimId, SimId>();
            foreach (var port in portMap)
                portIds[port.Key.Id] = port.Value.Id;

            return (copy, portIds);
        }

        private SimNetwork CloneUnattached(Dictionary<SimNetworkPort, SimNetworkPort> portMap, Dictionary<SimNetworkBlock, SimNetworkBlock> blockMap)
        {
            var copy = new SimNetwork(Name, Position)
            {
                Description = Description,
                Width = Width,
                Height = Height,
                Color = Color,
            };
            SimNetworkBlock.CopyPorts(this, copy, portMap);

            foreach (var element in ContainedElements)
            {
                if (element is SimNetworkBlock block)
                {
                    var blockCopy = block.CloneUnattached(portMap);
                    blockMap.Add(block, blockCopy);
                    copy.ContainedElements.Add(blockCopy);
                }
                else if (element is SimNetwork network)
                    copy.ContainedElements.Add(network.CloneUnattached(portMap, blockMap));
            }

            foreach (var connector in ContainedConnectors)
            {
                var connectorCopy = new SimNetworkConnector(portMap[connector.Source], portMap[connector.Target])
                {
                    Name = connector.Name,
                    Description = connector.Description,
                    Color = connector.Color,
                };
                foreach (var point in connector.Points)
                    connectorCopy.Points.Add(point);
                copy.ContainedConnectors.Add(connectorCopy);
            }

            return copy;
        }

        #endregion
    }
}
