/*
 * Exercises sim network blocks, ports and connectors inside a project: connecting and
 * disconnecting ports, deleting blocks, and connections across a nested network. It also covers
 * how an assigned component and its instances follow blocks and ports, including two blocks
 * sharing one component. A final test covers cloning a network. Each test starts from
 * CreateNetwork, so the project, its id generator and the component collection are shared by every
 * object that test creates.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Projects;
using System.Linq;
using Xunit;

namespace SIMULTAN.Tests.Networks
{
    public class SimNetworkTests
    {
        /// <summary>
        /// Builds a project holding one network with two blocks 200 apart: first with an output
        /// port out and second with an input port in.
        /// </summary>
        private static (ProjectData data, SimNetwork network, SimNetworkBlock first, SimNetworkBlock second) CreateNetwork()
        {
            var data = new ProjectData(null, null);
            data.Taxonomies.RestoreDefaultTaxonomies();
            var network = new SimNetwork("net");
            data.SimNetworks.Add(network);

            var first = new SimNetworkBlock("first", new SimPoint(0, 0));
            first.Ports.Add(new SimNetworkPort(PortType.Output, "out"));
            var second = new SimNetworkBlock("second", new SimPoint(200, 0));
            second.Ports.Add(new SimNetworkPort(PortType.Input, "in"));
            network.ContainedElements.Add(first);
            network.ContainedElements.Add(second);
            return (data, network, first, second);
        }

        [Fact]
        public void ConnectAndDisconnectBlocks()
        {
            var (data, network, first, second) = CreateNetwork();

            // The connector lands in the blocks' network and is registered with the project's id
            // generator.
            var connector = first.Ports[0].ConnectTo(second.Ports[0]);

            Assert.Same(connector, network.ContainedConnectors.Single());
            Assert.True(first.Ports[0].IsConnected && second.Ports[0].IsConnected);
            Assert.Same(connector, data.IdGenerator.GetById<SimNetworkConnector>(connector.Id));
            Assert.Null(first.Ports[0].ConnectTo(second.Ports[0])); // already connected

            // Removing from the input side also clears the connection on the output port.
            second.Ports[0].RemoveConnections();

            Assert.Empty(network.ContainedConnectors);
            Assert.False(first.Ports[0].IsConnected);
        }

        [Fact]
        public void DeletingBlockDeletesItsConnectors()
        {
            var (_, network, first, second) = CreateNetwork();
            first.Ports[0].ConnectTo(second.Ports[0]);

            // Removing the block removes its connector and frees the other end, and the block
            // loses its parent.
            network.ContainedElements.Remove(second);

            Assert.Empty(network.ContainedConnectors);
            Assert.False(first.Ports[0].IsConnected);
            Assert.Null(second.ParentNetwork);
        }

        [Fact]
        public void PortsConnectOnlyWithinReachableNetworks()
        {
            var (_, network, first, _) = CreateNetwork();
            var subnetwork = new SimNetwork("sub");
            subnetwork.Ports.Add(new SimNetworkPort(PortType.Input, "sub in"));
            var inner = new SimNetworkBlock("inner", new SimPoint(0, 0));
            inner.Ports.Add(new SimNetworkPort(PortType.Input, "inner in"));
            subnetwork.ContainedElements.Add(inner);
            network.ContainedElements.Add(subnetwork);

            // A port of the nested network connects outward in the outer network and inward in the
            // nested one; each connector belongs to the network it is drawn in.
            var outside = first.Ports[0].ConnectTo(subnetwork.Ports[0]);
            var inside = subnetwork.Ports[0].ConnectTo(inner.Ports[0]);

            Assert.Same(network, outside.ParentNetwork);
            Assert.Same(subnetwork, inside.ParentNetwork);
            // A port of the outer network cannot reach a block inside the nested network directly,
            // so ConnectTo returns null.
            Assert.Null(first.Ports[0].ConnectTo(inner.Ports[0]));
        }

        [Fact]
        public void AssignedComponentFollowsBlockAndPorts()
        {
            var (data, network, first, _) = CreateNetwork();
            var component = new SimComponent { Name = "pump" };
            data.Components.Add(component);

            // Assigning with true creates one instance placed on the block; the port added
            // afterwards still gets its own port subcomponent.
            first.AssignComponent(component, true);
            first.Ports.Add(new SimNetworkPort(PortType.Input, "in"));

            var placement = (SimInstancePlacementSimNetwork)component.Instances.Single().Placements.Single();
            Assert.Same(first, placement.NetworkElement);
            Assert.Same(first.ComponentInstance, component.Instances.Single());
            var portComponents = component.Components.Select(x => x.Component).ToList();
            // Subcomponents follow port order, and the output port's subcomponent is typed
            // OutPort.
            Assert.Equal(new[] { "out", "in" }, portComponents.Select(x => x.Name));
            Assert.Equal(SimInstanceType.OutPort, portComponents[0].InstanceType);
            Assert.Same(first.Ports[1].ComponentInstance, portComponents[1].Instances.Single());

            // Removing the block removes the instance from the component and from every port
            // subcomponent.
            network.ContainedElements.Remove(first);

            Assert.Empty(component.Instances);
            Assert.All(portComponents, x => Assert.Empty(x.Instances));
        }

        [Fact]
        public void BlocksWithOneComponentShareTheirPorts()
        {
            var (data, _, first, second) = CreateNetwork();
            var component = new SimComponent { Name = "pump" };
            data.Components.Add(component);
            first.AssignComponent(component, true);
            // Both blocks end up with both ports: second keeps its own in and gains out, and first
            // gains in, each in its own order.
            second.AssignComponent(component, false);

            Assert.Equal(new[] { "in", "out" }, second.Ports.Select(x => x.Name));
            Assert.Equal(new[] { "out", "in" }, first.Ports.Select(x => x.Name));

            // A port added to one block appears on the other, backed by the same subcomponent.
            first.Ports.Add(new SimNetworkPort(PortType.Input, "control"));
            Assert.Equal("control", second.Ports.Last().Name);
            Assert.Same(second.Ports.Last().ComponentInstance.Component, first.Ports.Last().ComponentInstance.Component);

            // Removing a port from either block removes it from the other block and from the
            // component's subcomponents.
            second.Ports.Remove(second.Ports.Single(x => x.Name == "out"));
            Assert.Equal(new[] { "in", "control" }, first.Ports.Select(x => x.Name));
            Assert.Equal(new[] { "in", "control" }, component.Components.Select(x => x.Component.Name));
        }

        [Fact]
        public void SharedInstanceStaysWithTheOtherBlock()
        {
            var (data, _, first, second) = CreateNetwork();
            var component = new SimComponent { Name = "pump" };
            data.Components.Add(component);
            first.AssignComponent(component, true);

            // Add Component Instance: the block's placement joins the instance of the first block
            var instance = first.ComponentInstance;
            instance.Placements.Add(new SimInstancePlacementSimNetwork(second, SimInstanceType.SimulationNetworkBlock));
            Assert.Same(instance, second.ComponentInstance);
            Assert.All(second.Ports, x => Assert.NotNull(x.ComponentInstance));

            // Removing the second block's placement leaves the instance and the component with the
            // first block.
            second.RemoveComponentInstance(true);
            Assert.Same(component, first.ComponentInstance.Component);
            Assert.Same(instance, component.Instances.Single());
        }

        [Fact]
        public void CloneCopiesElementsAndConnectors()
        {
            var (data, network, first, second) = CreateNetwork();
            first.Ports[0].ConnectTo(second.Ports[0]);
            var collection = network.Factory;

            // The copy is added to the collection passed in, and portIds maps each original port
            // id to the id of its copy.
            var (copy, portIds) = network.Clone("copy", collection);

            Assert.Equal(2, collection.Count);
            Assert.Equal(new[] { "first", "second" }, copy.ContainedElements.Select(x => x.Name));
            var copiedConnector = copy.ContainedConnectors.Single();
            // The copied connector links the copied ports found through portIds, not the original
            // ones.
            Assert.Same(data.IdGenerator.GetById<SimNetworkPort>(portIds[first.Ports[0].Id]), copiedConnector.Source);
            Assert.NotSame(first.Ports[0], copiedConnector.Source);
        }
    }
}
