/*
 * Saves the flow networks and simulation networks of a project into one XML file and restores them
 * with their original local ids. Writing recurses through each network. A flow network writes its
 * nodes, child networks and then edges, which name their ends by local id. A SimNetwork writes its
 * ports, subnetworks and blocks (each with its own ports), then connectors, which name their ports
 * by local id. Reading rebuilds elements before the references to them. Flow edges look up their
 * ends among the nodes and child networks already added to the same network. Connectors look up
 * ports in a dictionary filled while the ports of that top-level SimNetwork tree were read.
 * Positions round-trip through SimPoint ToString/Parse, colors through
 * ValueMappingSerializer.ParseColor, and geometry links through an optional Representation child.
 */
using SIMULTAN.Data;
using SIMULTAN.Data.FlowNetworks;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.ValueMappings;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SIMULTAN.Serializer.Networks
{
    /// <summary>
    /// Writes and reads the network file of a project: the flow networks (<see cref="ProjectData.NetworkManager"/>) and
    /// the simulation networks (<see cref="ProjectData.SimNetworks"/>) as XML. Ids are kept. The file is read before the
    /// components: the component file stores the network placements of the instances by the ids of the network elements.
    /// </summary>
    public static class NetworkSerializer
    {
        #region Names

        private const string RootElement = "Networks";
        private const string FlowNetworkElement = "FlowNetwork";
        private const string FlowNodeElement = "Node";
        private const string FlowEdgeElement = "Edge";
        private const string SimNetworkElement = "SimNetwork";
        private const string BlockElement = "Block";
        private const string PortElement = "Port";
        private const string ConnectorElement = "Connector";
        /// <summary>
        /// Holds one bend point of a connector.
        /// </summary>
        private const string PointElement = "Point";

        private const string IdAttribute = "Id";
        private const string NameAttribute = "Name";
        private const string DescriptionAttribute = "Description";
        private const string PositionAttribute = "Position";
        private const string WidthAttribute = "Width";
        private const string HeightAttribute = "Height";
        private const string ColorAttribute = "Color";
        private const string ManagerAttribute = "Manager";
        private const string GeometryFileAttribute = "GeometryFile";
        private const string StartAttribute = "Start";
        private const string EndAttribute = "End";
        private const string PortTypeAttribute = "Type";
        private const string StaticAttribute = "Static";
        private const string SourceAttribute = "Source";
        private const string TargetAttribute = "Target";
        /// <summary>
        /// Optional child element; it is left out when the reference is GeometricReference.Empty.
        /// </summary>
        private const string RepresentationElement = "Representation";
        private const string FileAttribute = "File";
        private const string GeometryAttribute = "Geometry";

        #endregion

        #region Write

        /// <summary>
        /// Writes the networks of a project into a file
        /// </summary>
        /// <param name="file">The file (replaced when it exists)</param>
        /// <param name="flowNetworks">The flow networks on top level</param>
        /// <param name="simNetworks">The simulation networks on top level</param>
        public static void Write(FileInfo file, IEnumerable<SimFlowNetwork> flowNetworks, IEnumerable<SimNetwork> simNetworks)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));

            // All flow networks are written first, then all sim networks. Reading selects each
            // kind by element name, so their order is not relied on.
            var root = new XElement(RootElement,
                flowNetworks.Select(WriteFlowNetwork),
                simNetworks.Select(WriteSimNetwork));
            new XDocument(root).Save(file.FullName);
        }

        private static XElement WriteFlowNetwork(SimFlowNetwork network)
        {
            var element = WriteFlowElement(FlowNetworkElement, network);
            // Manager is written as the enum name and read back with Enum.Parse.
            element.Add(new XAttribute(PositionAttribute, network.Position.ToString()),
                new XAttribute(ManagerAttribute, network.Manager),
                new XAttribute(GeometryFileAttribute, network.IndexOfGeometricRepFile));

            // Nodes come from the ContainedNodes dictionary, followed by child networks and then
            // edges.
            foreach (var node in network.ContainedNodes.Values)
                element.Add(WriteFlowElement(FlowNodeElement, node, new XAttribute(PositionAttribute, node.Position.ToString())));
            foreach (var child in network.ContainedFlowNetworks.Values)
                element.Add(WriteFlowNetwork(child));
            foreach (var edge in network.ContainedEdges.Values)
            {
                // Start and End are local ids of a node or a child network in this network, which
                // is where FindNode looks them up.
                element.Add(WriteFlowElement(FlowEdgeElement, edge,
                    new XAttribute(StartAttribute, edge.Start.Id.LocalId), new XAttribute(EndAttribute, edge.End.Id.LocalId)));
            }
            return element;
        }

        private static XElement WriteFlowElement(string name, SimFlowNetworkElement element, params XAttribute[] attributes)
        {
            // Null Name and Description are written as empty strings. Extra attributes follow
            // them, and a null representation element is ignored by XElement.
            return new XElement(name,
                new XAttribute(IdAttribute, element.Id.LocalId),
                new XAttribute(NameAttribute, element.Name ?? ""),
                new XAttribute(DescriptionAttribute, element.Description ?? ""),
                attributes,
                WriteRepresentation(element.RepresentationReference));
        }

        private static XElement WriteSimNetwork(SimNetwork network)
        {
            var element = WriteSimElement(SimNetworkElement, network);
            element.Add(new XAttribute(GeometryFileAttribute, network.IndexOfGeometricRepFile));

            // Only subnetworks and blocks are written. Any other element type in ContainedElements
            // is not saved.
            foreach (var child in network.ContainedElements)
            {
                if (child is SimNetwork childNetwork)
                    element.Add(WriteSimNetwork(childNetwork));
                else if (child is SimNetworkBlock block)
                {
                    var blockElement = WriteSimElement(BlockElement, block);
                    // Blocks add only IsStatic to the shared element attributes.
                    blockElement.Add(new XAttribute(StaticAttribute, block.IsStatic));
                    element.Add(blockElement);
                }
            }
            foreach (var connector in network.ContainedConnectors)
            {
                // Source and Target are port local ids, resolved through the port dictionary when
                // reading.
                element.Add(new XElement(ConnectorElement,
                    new XAttribute(IdAttribute, connector.Id.LocalId),
                    new XAttribute(NameAttribute, connector.Name ?? ""),
                    new XAttribute(DescriptionAttribute, connector.Description ?? ""),
                    new XAttribute(ColorAttribute, connector.Color.ToString()),
                    new XAttribute(SourceAttribute, connector.Source.Id.LocalId),
                    new XAttribute(TargetAttribute, connector.Target.Id.LocalId),
                    WriteRepresentation(connector.RepresentationReference),
                    connector.Points.Select(x => new XElement(PointElement, x.ToString()))));
            }
            return element;
        }

        /// <summary>
        /// Shared by networks and blocks. Their ports are written here as Port children, so
        /// ReadSimElement must run before any connector that uses those ports is read.
        /// </summary>
        private static XElement WriteSimElement(string name, BaseSimNetworkElement element)
        {
            var result = new XElement(name,
                new XAttribute(IdAttribute, element.Id.LocalId),
                new XAttribute(NameAttribute, element.Name ?? ""),
                new XAttribute(DescriptionAttribute, element.Description ?? ""),
                new XAttribute(PositionAttribute, element.Position.ToString()),
                new XAttribute(WidthAttribute, element.Width.ToString(CultureInfo.InvariantCulture)),
                new XAttribute(HeightAttribute, element.Height.ToString(CultureInfo.InvariantCulture)),
                new XAttribute(ColorAttribute, element.Color.ToString()),
                WriteRepresentation(element.RepresentationReference));

            foreach (var port in element.Ports)
            {
                result.Add(new XElement(PortElement,
                    new XAttribute(IdAttribute, port.Id.LocalId),
                    new XAttribute(NameAttribute, port.Name ?? ""),
                    new XAttribute(DescriptionAttribute, port.Description ?? ""),
                    new XAttribute(PositionAttribute, port.Position.ToString()),
                    new XAttribute(ColorAttribute, port.Color.ToString()),
                    new XAttribute(PortTypeAttribute, port.PortType == PortType.Input ? "Input" : "Output"),
                    WriteRepresentation(port.RepresentationReference)));
            }
            return result;
        }

        private static XElement WriteRepresentation(GeometricReference reference)
        {
            // Returning null makes the caller's XElement constructor skip the element.
            // ReadRepresentation maps the missing element back to Empty.
            if (reference == GeometricReference.Empty)
                return null;
            return new XElement(RepresentationElement,
                new XAttribute(FileAttribute, reference.FileId),
                new XAttribute(GeometryAttribute, reference.GeometryId));
        }

        #endregion

        #region Read

        /// <summary>
        /// Reads the networks of a project from a file, keeping their ids. Call before the components are read.
        /// </summary>
        /// <param name="file">The file</param>
        /// <param name="flowNetworks">Receives the flow networks</param>
        /// <param name="simNetworks">Receives the simulation networks</param>
        public static void Read(FileInfo file, SimNetworkFactory flowNetworks, SimNetworkCollection simNetworks)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (flowNetworks == null)
                throw new ArgumentNullException(nameof(flowNetworks));
            if (simNetworks == null)
                throw new ArgumentNullException(nameof(simNetworks));

            // The root is not checked for name or version. Top-level flow and sim networks are
            // selected by element name.
            var root = XDocument.Load(file.FullName).Root;

            foreach (var element in root.Elements(FlowNetworkElement))
            {
                // Top-level flow networks take their manager from the Manager attribute.
                var network = new SimFlowNetwork((string)element.Attribute(NameAttribute), SimPoint.Parse((string)element.Attribute(PositionAttribute)),
                    (SimUserRole)Enum.Parse(typeof(SimUserRole), (string)element.Attribute(ManagerAttribute)));
                // The stored id replaces the one from construction before the network is added to
                // the record.
                network.Id = new SimId((long)element.Attribute(IdAttribute));
                flowNetworks.NetworkRecord.Add(network);
                ReadFlowNetwork(element, network);
            }

            foreach (var element in root.Elements(SimNetworkElement))
                simNetworks.Add(ReadSimNetwork(element, new Dictionary<long, SimNetworkPort>()));
        }

        private static void ReadFlowNetwork(XElement element, SimFlowNetwork network)
        {
            // The name was already given to the constructor, so only the description and
            // representation are set here.
            ReadFlowElement(element, network);
            // The geometry file index is cast with (int), so the attribute must be present.
            network.IndexOfGeometricRepFile = (int)element.Attribute(GeometryFileAttribute);

            foreach (var nodeElement in element.Elements(FlowNodeElement))
            {
                var node = new SimFlowNetworkNode((string)nodeElement.Attribute(NameAttribute), SimPoint.Parse((string)nodeElement.Attribute(PositionAttribute)));
                node.Id = new SimId((long)nodeElement.Attribute(IdAttribute));
                network.AddElement(node);
                ReadFlowElement(nodeElement, node);
            }
            foreach (var childElement in element.Elements(FlowNetworkElement))
            {
                // Child networks take the manager of their parent, not the Manager attribute
                // written for them.
                var child = new SimFlowNetwork((string)childElement.Attribute(NameAttribute), SimPoint.Parse((string)childElement.Attribute(PositionAttribute)),
                    network.Manager);
                child.Id = new SimId((long)childElement.Attribute(IdAttribute));
                network.AddElement(child);
                ReadFlowNetwork(childElement, child);
            }
            // Edges are read last so that both of their ends, nodes or child networks, are already
            // in this network.
            foreach (var edgeElement in element.Elements(FlowEdgeElement))
            {
                var start = FindNode(network, (long)edgeElement.Attribute(StartAttribute));
                var end = FindNode(network, (long)edgeElement.Attribute(EndAttribute));
                var edge = new SimFlowNetworkEdge((string)edgeElement.Attribute(NameAttribute), start, end);
                edge.Id = new SimId((long)edgeElement.Attribute(IdAttribute));
                network.AddElement(edge);
                ReadFlowElement(edgeElement, edge);
            }
        }

        /// <summary>
        /// Searches only the direct nodes and then the direct child networks of the given network;
        /// a child network serves as an edge end itself. Anything else throws InvalidDataException.
        /// </summary>
        private static SimFlowNetworkNode FindNode(SimFlowNetwork network, long localId)
        {
            if (network.ContainedNodes.TryGetValue(localId, out var node))
                return node;
            if (network.ContainedFlowNetworks.TryGetValue(localId, out var child))
                return child;
            throw new InvalidDataException(string.Format("The network {0} holds no node with id {1}", network.Name, localId));
        }

        private static void ReadFlowElement(XElement element, SimFlowNetworkElement target)
        {
            target.Description = (string)element.Attribute(DescriptionAttribute);
            target.RepresentationReference = ReadRepresentation(element);
        }

        /// <summary>
        /// Reads the network's own attributes and ports first, then its subnetworks and blocks,
        /// then its connectors. By the time a connector is read, every port of this network and of
        /// everything nested in it is in the dictionary.
        /// </summary>
        private static SimNetwork ReadSimNetwork(XElement element, Dictionary<long, SimNetworkPort> ports)
        {
            var network = new SimNetwork((string)element.Attribute(NameAttribute));
            ReadSimElement(element, network, ports);
            network.IndexOfGeometricRepFile = (int)element.Attribute(GeometryFileAttribute);

            foreach (var child in element.Elements())
            {
                // Only SimNetwork and Block children are handled here. Port and Connector children
                // are read elsewhere.
                if (child.Name == SimNetworkElement)
                    network.ContainedElements.Add(ReadSimNetwork(child, ports));
                else if (child.Name == BlockElement)
                {
                    // The position (0,0) is a placeholder that ReadSimElement overwrites with the
                    // stored position.
                    var block = new SimNetworkBlock((string)child.Attribute(NameAttribute), new SimPoint(0, 0));
                    ReadSimElement(child, block, ports);
                    block.IsStatic = (bool)child.Attribute(StaticAttribute);
                    network.ContainedElements.Add(block);
                }
            }
            foreach (var connectorElement in element.Elements(ConnectorElement))
            {
                // Both ports must already be registered; the dictionary indexer throws for an
                // unknown id.
                var connector = new SimNetworkConnector(ports[(long)connectorElement.Attribute(SourceAttribute)],
                    ports[(long)connectorElement.Attribute(TargetAttribute)])
                {
                    Name = (string)connectorElement.Attribute(NameAttribute),
                    Description = (string)connectorElement.Attribute(DescriptionAttribute),
                    Color = ValueMappingSerializer.ParseColor((string)connectorElement.Attribute(ColorAttribute)),
                };
                connector.Id = new SimId((long)connectorElement.Attribute(IdAttribute));
                connector.RepresentationReference = ReadRepresentation(connectorElement);
                // Bend points are appended in file order, which is the order they were written.
                foreach (var point in connectorElement.Elements(PointElement))
                    connector.Points.Add(SimPoint.Parse(point.Value));
                network.ContainedConnectors.Add(connector);
            }
            return network;
        }

        /// <summary>
        /// Sets the shared attributes and creates the ports of an element. Each port is registered
        /// in the dictionary under its local id; a duplicate id within one top-level tree makes
        /// Dictionary.Add throw.
        /// </summary>
        private static void ReadSimElement(XElement element, BaseSimNetworkElement target, Dictionary<long, SimNetworkPort> ports)
        {
            target.Id = new SimId((long)element.Attribute(IdAttribute));
            target.Description = (string)element.Attribute(DescriptionAttribute);
            target.Position = SimPoint.Parse((string)element.Attribute(PositionAttribute));
            target.Width = double.Parse((string)element.Attribute(WidthAttribute), CultureInfo.InvariantCulture);
            target.Height = double.Parse((string)element.Attribute(HeightAttribute), CultureInfo.InvariantCulture);
            target.Color = ValueMappingSerializer.ParseColor((string)element.Attribute(ColorAttribute));
            target.RepresentationReference = ReadRepresentation(element);

            foreach (var portElement in element.Elements(PortElement))
            {
                // Only the text "Input" maps to an input port; any other value gives an output
                // port.
                var port = new SimNetworkPort((string)portElement.Attribute(PortTypeAttribute) == "Input" ? PortType.Input : PortType.Output,
                    (string)portElement.Attribute(NameAttribute), SimPoint.Parse((string)portElement.Attribute(PositionAttribute)))
                {
                    Description = (string)portElement.Attribute(DescriptionAttribute),
                    Color = ValueMappingSerializer.ParseColor((string)portElement.Attribute(ColorAttribute)),
                };
                port.Id = new SimId((long)portElement.Attribute(IdAttribute));
                port.RepresentationReference = ReadRepresentation(portElement);
                target.Ports.Add(port);
                ports.Add(port.Id.LocalId, port);
            }
        }

        /// <summary>
        /// An element without a Representation child gets GeometricReference.Empty, the value
        /// WriteRepresentation skips.
        /// </summary>
        private static GeometricReference ReadRepresentation(XElement element)
        {
            var representation = element.Element(RepresentationElement);
            if (representation == null)
                return GeometricReference.Empty;
            // The file id is read as int and the geometry id as ulong.
            return new GeometricReference((int)representation.Attribute(FileAttribute), (ulong)representation.Attribute(GeometryAttribute));
        }

        #endregion
    }
}
