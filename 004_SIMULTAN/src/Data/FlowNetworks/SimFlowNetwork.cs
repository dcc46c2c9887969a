using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Data.Users;
using SIMULTAN.Utils.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.FlowNetworks
{
    /// <summary>
    /// A flow network: nodes joined by directed edges. A nested network is a node of its parent network
    /// (<see cref="ContainedFlowNetworks"/>), so edges of the parent can start or end at it.
    /// All dictionaries are keyed by the local id of their elements.
    /// </summary>
    public class SimFlowNetwork : SimFlowNetworkNode, INetwork
    {
        #region Properties

        /// <summary>
        /// The nodes of this network (without the nested networks)
        /// </summary>
        public ObservableDictionary<long, SimFlowNetworkNode> ContainedNodes { get; } = new ObservableDictionary<long, SimFlowNetworkNode>();

        /// <summary>
        /// The edges of this network
        /// </summary>
        public ObservableDictionary<long, SimFlowNetworkEdge> ContainedEdges { get; } = new ObservableDictionary<long, SimFlowNetworkEdge>();

        /// <summary>
        /// The networks nested in this network
        /// </summary>
        public ObservableDictionary<long, SimFlowNetwork> ContainedFlowNetworks { get; } = new ObservableDictionary<long, SimFlowNetwork>();

        /// <summary>
        /// The network this network is nested in, null on top level
        /// </summary>
        public SimFlowNetworkElement Parent => Network;

        /// <inheritdoc />
        public bool HasParent => Parent != null;

        /// <summary>
        /// The role of the user that manages the network
        /// </summary>
        public SimUserRole Manager { get; }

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

        /// <summary>
        /// True when every edge of this network (and of the nested networks) joins two nodes that are part of it
        /// </summary>
        public bool IsInConsistentState
        {
            get
            {
                var nodes = new HashSet<SimFlowNetworkNode>(ContainedNodes.Values.Concat(ContainedFlowNetworks.Values));
                return ContainedEdges.Values.All(x => nodes.Contains(x.Start) && nodes.Contains(x.End)) &&
                    ContainedFlowNetworks.Values.All(x => x.IsInConsistentState);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Handler of the <see cref="ElementAdded"/> and <see cref="ElementDeleted"/> events
        /// </summary>
        /// <param name="sender">The network</param>
        /// <param name="element">The added or deleted element</param>
        public delegate void NetworkElementEventHandler(object sender, SimFlowNetworkElement element);

        /// <summary>
        /// Raised when a node, edge or nested network was added to this network
        /// </summary>
        public event NetworkElementEventHandler ElementAdded;

        /// <summary>
        /// Raised when a node, edge or nested network was deleted from this network
        /// </summary>
        public event NetworkElementEventHandler ElementDeleted;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimFlowNetwork class
        /// </summary>
        /// <param name="name">The name of the network</param>
        /// <param name="position">The position of the network as a node of its parent</param>
        /// <param name="manager">The role of the user that manages the network</param>
        internal SimFlowNetwork(string name, SimPoint position, SimUserRole manager) : base(name, position)
        {
            this.Manager = manager;
        }

        #endregion

        #region Elements

        /// <summary>
        /// Adds a new node to the network
        /// </summary>
        /// <param name="name">The name of the node</param>
        /// <param name="position">The position of the node</param>
        /// <returns>The new node</returns>
        public SimFlowNetworkNode AddNode(string name, SimPoint position)
        {
            var node = new SimFlowNetworkNode(name, position);
            AddElement(node);
            return node;
        }

        /// <summary>
        /// Adds a new nested network
        /// </summary>
        /// <param name="name">The name of the nested network</param>
        /// <param name="position">Its position as a node of this network</param>
        /// <returns>The new network</returns>
        public SimFlowNetwork AddFlowNetwork(string name, SimPoint position)
        {
            var network = new SimFlowNetwork(name, position, Manager);
            AddElement(network);
            return network;
        }

        /// <summary>
        /// Adds a new edge between two nodes (or nested networks) of this network
        /// </summary>
        /// <param name="name">The name of the edge</param>
        /// <param name="start">The start node</param>
        /// <param name="end">The end node</param>
        /// <returns>The new edge</returns>
        public SimFlowNetworkEdge AddEdge(string name, SimFlowNetworkNode start, SimFlowNetworkNode end)
        {
            if (start == null)
                throw new ArgumentNullException(nameof(start));
            if (end == null)
                throw new ArgumentNullException(nameof(end));
            if (start.Network != this || end.Network != this)
                throw new ArgumentException("Both nodes have to be part of this network");
            if (start == end)
                throw new ArgumentException("An edge cannot start and end at the same node");

            var edge = new SimFlowNetworkEdge(name, start, end);
            AddElement(edge);
            return edge;
        }

        /// <summary>
        /// Deletes a node or a nested network with the edges that start or end at it. The component instances placed on
        /// the deleted elements are removed from their components.
        /// </summary>
        /// <param name="node">The node or nested network</param>
        /// <returns>True when the node was part of this network and is deleted</returns>
        public bool RemoveNode(SimFlowNetworkNode node)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));
            if (node.Network != this)
                return false;

            foreach (var edge in ContainedEdges.Values.Where(x => x.Start == node || x.End == node).ToList())
                RemoveEdge(edge);

            if (node is SimFlowNetwork network)
                ContainedFlowNetworks.Remove(network.Id.LocalId);
            else
                ContainedNodes.Remove(node.Id.LocalId);

            Detach(node);
            ElementDeleted?.Invoke(this, node);
            return true;
        }

        /// <summary>
        /// Deletes an edge. The component instance placed on it is removed from its component.
        /// </summary>
        /// <param name="edge">The edge</param>
        /// <returns>True when the edge was part of this network and is deleted</returns>
        public bool RemoveEdge(SimFlowNetworkEdge edge)
        {
            if (edge == null)
                throw new ArgumentNullException(nameof(edge));
            if (edge.Network != this)
                return false;

            ContainedEdges.Remove(edge.Id.LocalId);
            Detach(edge);
            ElementDeleted?.Invoke(this, edge);
            return true;
        }

        /// <summary>
        /// All nodes of this network and of the nested networks (the nested networks themselves are not included)
        /// </summary>
        /// <returns>The nodes</returns>
        public List<SimFlowNetworkNode> GetNestedNodes()
        {
            var nodes = ContainedNodes.Values.ToList();
            foreach (var network in ContainedFlowNetworks.Values)
                nodes.AddRange(network.GetNestedNodes());
            return nodes;
        }

        /// <summary>
        /// All edges of this network and of the nested networks
        /// </summary>
        /// <returns>The edges</returns>
        public List<SimFlowNetworkEdge> GetNestedEdges()
        {
            var edges = ContainedEdges.Values.ToList();
            foreach (var network in ContainedFlowNetworks.Values)
                edges.AddRange(network.GetNestedEdges());
            return edges;
        }

        /// <summary>
        /// Adds a node, edge or nested network to this network (a stored local id is kept, for loading)
        /// </summary>
        /// <param name="element">The new element</param>
        internal void AddElement(SimFlowNetworkElement element)
        {
            if (Factory == null)
                throw new InvalidOperationException("The network has to be part of a project (see SimNetworkFactory.CreateEmptyNetwork)");
            element.Network = this;
            element.Factory = Factory;

            if (element is SimFlowNetwork network)
                ContainedFlowNetworks.Add(network.Id.LocalId, network);
            else if (element is SimFlowNetworkEdge edge)
                ContainedEdges.Add(edge.Id.LocalId, edge);
            else
                ContainedNodes.Add(element.Id.LocalId, (SimFlowNetworkNode)element);
            ElementAdded?.Invoke(this, element);
        }

        private void Detach(SimFlowNetworkElement element)
        {
            element.RemoveContent();
            element.Factory = null;
            element.Network = null;
        }

        #endregion

        #region Factory and Ids

        /// <inheritdoc />
        protected override void OnFactoryChanged(SimNetworkFactory newFactory, SimNetworkFactory oldFactory)
        {
            base.OnFactoryChanged(newFactory, oldFactory);
            foreach (var element in ContainedNodes.Values.Concat<SimFlowNetworkElement>(ContainedEdges.Values).Concat(ContainedFlowNetworks.Values))
                element.Factory = newFactory;
        }

        /// <inheritdoc />
        internal override void RemoveContent()
        {
            foreach (var element in ContainedNodes.Values.Concat<SimFlowNetworkElement>(ContainedEdges.Values).Concat(ContainedFlowNetworks.Values))
                element.RemoveContent();
            base.RemoveContent();
        }

        /// <inheritdoc />
        internal override void MarkContentMissing()
        {
            foreach (var element in ContainedNodes.Values.Concat<SimFlowNetworkElement>(ContainedEdges.Values).Concat(ContainedFlowNetworks.Values))
                element.MarkContentMissing();
            base.MarkContentMissing();
        }

        #endregion
    }
}
