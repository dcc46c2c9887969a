/*
 * Round-trips a project through two files: the components go to one file and the flow networks and
 * sim networks to the other. Both are read into a fresh ProjectData, networks first and components
 * second. The asserts then check that the edge ends, block position, connector points and local
 * ids came back, and that the component placements point at the read block and port objects.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.FlowNetworks;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.Components;
using SIMULTAN.Serializer.Networks;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace SIMULTAN.Tests.Networks
{
    public class NetworkSerializerTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own uniquely named files in the temp directory, and Dispose
        /// removes them afterwards.
        /// </summary>
        private readonly FileInfo componentFile = new FileInfo(Path.Combine(Path.GetTempPath(), "components_" + Guid.NewGuid().ToString("N") + ".xml"));
        private readonly FileInfo networkFile = new FileInfo(Path.Combine(Path.GetTempPath(), "networks_" + Guid.NewGuid().ToString("N") + ".xml"));

        public void Dispose()
        {
            componentFile.Delete();
            networkFile.Delete();
        }

        [Fact]
        public void NetworksLoadBackWithTheirComponents()
        {
            // Both projects get the default taxonomies before any data is added or read.
            var source = new ProjectData(null, null);
            source.Taxonomies.RestoreDefaultTaxonomies();
            var flowNetworks = source.NetworkManager;
            var flow = flowNetworks.CreateEmptyNetwork("flow", SimUserRole.Architecture);
            // The edge runs from a plain node to a nested flow network, so the read edge must
            // resolve an end that is a network.
            flow.AddEdge("pipe", flow.AddNode("a", new SimPoint(0, 0)), flow.AddFlowNetwork("sub", new SimPoint(1, 0)));
            var simNetworks = source.SimNetworks;
            var network = new SimNetwork("net");
            simNetworks.Add(network);
            var block = new SimNetworkBlock("pump", new SimPoint(10, 20));
            block.Ports.Add(new SimNetworkPort(PortType.Output, "out"));
            var sink = new SimNetworkBlock("sink", new SimPoint(100, 20));
            sink.Ports.Add(new SimNetworkPort(PortType.Input, "in"));
            network.ContainedElements.Add(block);
            network.ContainedElements.Add(sink);
            block.Ports[0].ConnectTo(sink.Ports[0]).Points.Add(new SimPoint(50, 30));
            var component = new SimComponent { Name = "pump" };
            source.Components.Add(component);
            // Passing true gives the component one subcomponent for the block's single port, which
            // is read back below.
            block.AssignComponent(component, true);

            ComponentSerializer.Write(componentFile, source.Components);
            NetworkSerializer.Write(networkFile, flowNetworks.NetworkRecord, simNetworks);

            var target = new ProjectData(null, null);
            target.Taxonomies.RestoreDefaultTaxonomies();
            // Networks are read before components; the placement asserts below depend on the read
            // components finding these read elements.
            NetworkSerializer.Read(networkFile, target.NetworkManager, target.SimNetworks);
            ComponentSerializer.Read(componentFile, target.Components, true);

            var readEdge = target.NetworkManager.NetworkRecord.Single().ContainedEdges.Values.Single();
            Assert.Equal(("a", "sub"), (readEdge.Start.Name, readEdge.End.Name));
            var readNetwork = target.SimNetworks.Single();
            var readBlock = (SimNetworkBlock)readNetwork.ContainedElements[0];
            Assert.Equal(new SimPoint(10, 20), readBlock.Position);
            var readComponent = target.Components.Single();
            // The component's own placement must be the read block itself, not an equal copy; its
            // port subcomponent's placement must be the read port.
            Assert.Same(readBlock, ((SimInstancePlacementSimNetwork)readComponent.Instances.Single().Placements.Single()).NetworkElement);
            Assert.Same(readBlock.Ports[0], ((SimInstancePlacementSimNetwork)readComponent.Components.Single().Component.Instances.Single().Placements.Single()).NetworkElement);
            var readConnector = readNetwork.ContainedConnectors.Single();
            Assert.Same(readNetwork.ContainedElements[1].Ports[0], readConnector.Target);
            Assert.Equal(new SimPoint(50, 30), readConnector.Points.Single());
            // The local id survives the round trip, and the placements are tied to elements by id.
            Assert.Equal(block.Id.LocalId, readBlock.Id.LocalId);
        }
    }
}
