using SIMULTAN.Data.FlowNetworks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Operations on the flow networks of a <see cref="SimNetworkFactory"/> that involve the components placed on them
    /// </summary>
    public static class NetworkFactoryManagement
    {
        /// <summary>
        /// Copies a network with its nodes, edges and nested networks to a new network on top level. The copies of the
        /// elements hold new instances of the components placed on the originals.
        /// </summary>
        /// <param name="factory">The factory the copy is added to</param>
        /// <param name="network">The network to copy</param>
        /// <returns>The copy</returns>
        public static SimFlowNetwork CopyNetwork(SimNetworkFactory factory, SimFlowNetwork network)
        {
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));
            if (network == null)
                throw new ArgumentNullException(nameof(network));

            var copy = factory.CreateEmptyNetwork(network.Name, network.Manager);
            CopyContent(network, copy);
            return copy;
        }

        private static void CopyContent(SimFlowNetwork original, SimFlowNetwork copy)
        {
            copy.Description = original.Description;
            copy.CopyContent(original);

            var nodeMap = new Dictionary<SimFlowNetworkNode, SimFlowNetworkNode>();
            foreach (var node in original.ContainedNodes.Values)
            {
                var nodeCopy = copy.AddNode(node.Name, node.Position);
                nodeCopy.Description = node.Description;
                nodeCopy.CopyContent(node);
                nodeMap.Add(node, nodeCopy);
            }
            foreach (var child in original.ContainedFlowNetworks.Values)
            {
                var childCopy = copy.AddFlowNetwork(child.Name, child.Position);
                CopyContent(child, childCopy);
                nodeMap.Add(child, childCopy);
            }
            foreach (var edge in original.ContainedEdges.Values.Where(x => nodeMap.ContainsKey(x.Start) && nodeMap.ContainsKey(x.End)))
            {
                var edgeCopy = copy.AddEdge(edge.Name, nodeMap[edge.Start], nodeMap[edge.End]);
                edgeCopy.Description = edge.Description;
                edgeCopy.CopyContent(edge);
            }
        }
    }
}
