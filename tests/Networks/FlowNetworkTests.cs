/*
 * Checks that removing a flow network node first removes its edges, raising ElementDeleted for
 * each edge before the node itself. It also checks that removing a network from the record reports
 * that network together with its nested network.
 */
using SIMULTAN.Data.FlowNetworks;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace SIMULTAN.Tests.Networks
{
    public class FlowNetworkTests
    {
        [Fact]
        public void NodesAndEdgesFollowDeletes()
        {
            var factory = new ProjectData(null, null).NetworkManager;
            var network = factory.CreateEmptyNetwork("flow", SimUserRole.Architecture);
            var source = network.AddNode("source", new SimPoint(0, 0));
            var sink = network.AddNode("sink", new SimPoint(1, 0));
            var subnetwork = network.AddFlowNetwork("sub", new SimPoint(2, 0));
            var inner = subnetwork.AddNode("inner", new SimPoint(0, 0));
            var edge = network.AddEdge("pipe", source, sink);
            var toSubnetwork = network.AddEdge("into sub", sink, subnetwork);
            var deleted = new List<SimFlowNetworkElement>();
            network.ElementDeleted += (s, e) => deleted.Add(e);

            // Both edges touch sink, so they are deleted first; the inner node of the nested
            // network stays and is still listed.
            network.RemoveNode(sink);

            Assert.Equal(new SimFlowNetworkElement[] { edge, toSubnetwork, sink }, deleted);
            Assert.Equal(new[] { source, inner }, network.GetNestedNodes());
            Assert.Empty(network.ContainedEdges);
            Assert.True(network.IsInConsistentState);

            IEnumerable<SimFlowNetwork> deletedNetworks = null;
            factory.NetworkDeleted += (s, e) => deletedNetworks = e;
            // NetworkDeleted reports the removed network and its subnetwork sub in one call.
            factory.NetworkRecord.Remove(network);

            Assert.Equal(new[] { network, subnetwork }, deletedNetworks);
        }
    }
}
