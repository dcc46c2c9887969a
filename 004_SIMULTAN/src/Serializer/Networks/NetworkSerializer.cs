using SIMULTAN.Data;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.FlowNetworks;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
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
    /// the simulation networks (<see cref="ProjectData.SimNetworks"/>) as XML. Ids are kept. Components assigned to
    /// network elements are stored by the id of their instance: the file is read after the components, and the
    /// placements on the network elements are added to these instances.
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
        private const string PointElement = "Point";

        private const string IdAttribute = "Id";
        private const string NameAttribute = "Name";
        private const string DescriptionAttribute = "Description";
        private const string PositionAttribute = "Position";
        private const string WidthAttribute = "Width";
        private const string HeightAttribute = "Height";
        private const string ColorAttribute = "Color";
        private const string InstanceAttribute = "Instance";
        private const string ManagerAttribute = "Manager";
        private const string GeometryFileAttribute = "GeometryFile";
        private const string StartAttribute = "Start";
        private const string EndAttribute = "End";
        private const string PortTypeAttribute = "Type";
        private const string StaticAttribute = "Static";
        private const string SourceAttribute = "Source";
        private const string TargetAttribute = "Target";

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

            var root = new XElement(RootElement,
                flowNetworks.Select(WriteFlowNetwork),
                simNetworks.Select(WriteSimNetwork));
            new XDocument(root).Save(file.FullName);
        }

        private static XElement WriteFlowNetwork(SimFlowNetwork network)
        {
            var element = WriteFlowElement(FlowNetworkElement, network);
            element.Add(new XAttribute(PositionAttribute, network.Position.ToString()),
                new XAttribute(ManagerAttribute, network.Manager),
                new XAttribute(GeometryFileAttribute, network.IndexOfGeometricRepFile));

            foreach (var node in network.ContainedNodes.Values)
                element.Add(WriteFlowElement(FlowNodeElement, node, new XAttribute(PositionAttribute, node.Position.ToString())));
            foreach (var child in network.ContainedFlowNetworks.Values)
                element.Add(WriteFlowNetwork(child));
            foreach (var edge in network.ContainedEdges.Values)
            {
                element.Add(WriteFlowElement(FlowEdgeElement, edge,
                    new XAttribute(StartAttribute, edge.Start.Id.LocalId), new XAttribute(EndAttribute, edge.End.Id.LocalId)));
            }
            return element;
        }

        private static XElement WriteFlowElement(string name, SimFlowNetworkElement element, params XAttribute[] attributes)
        {
            var result = new XElement(name,
                new XAttribute(IdAttribute, element.Id.LocalId),
                new XAttribute(NameAttribute, element.Name ?? ""),
                new XAttribute(DescriptionAttribute, element.Description ?? ""),
                attributes);
            if (element.Content != null)
                result.Add(new XAttribute(InstanceAttribute, element.Content.Id.LocalId));
            return result;
        }

        private static XElement WriteSimNetwork(SimNetwork network)
        {
            var element = WriteSimElement(SimNetworkElement, network);
            element.Add(new XAttribute(GeometryFileAttribute, network.IndexOfGeometricRepFile));

            foreach (var child in network.ContainedElements)
            {
                if (child is SimNetwork childNetwork)
                    element.Add(WriteSimNetwork(childNetwork));
                else if (child is SimNetworkBlock block)
                {
                    var blockElement = WriteSimElement(BlockElement, block);
                    blockElement.Add(new XAttribute(StaticAttribute, block.IsStatic));
                    if (block.ComponentInstance != null)
                        blockElement.Add(new XAttribute(InstanceAttribute, block.ComponentInstance.Id.LocalId));
                    element.Add(blockElement);
                }
            }
            foreach (var connector in network.ContainedConnectors)
            {
                element.Add(new XElement(ConnectorElement,
                    new XAttribute(IdAttribute, connector.Id.LocalId),
                    new XAttribute(NameAttribute, connector.Name ?? ""),
                    new XAttribute(DescriptionAttribute, connector.Description ?? ""),
                    new XAttribute(ColorAttribute, connector.Color.ToString()),
                    new XAttribute(SourceAttribute, connector.Source.Id.LocalId),
                    new XAttribute(TargetAttribute, connector.Target.Id.LocalId),
                    connector.Points.Select(x => new XElement(PointElement, x.ToString()))));
            }
            return element;
        }

        private static XElement WriteSimElement(string name, BaseSimNetworkElement element)
        {
            var result = new XElement(name,
                new XAttribute(IdAttribute, element.Id.LocalId),
                new XAttribute(NameAttribute, element.Name ?? ""),
                new XAttribute(DescriptionAttribute, element.Description ?? ""),
                new XAttribute(PositionAttribute, element.Position.ToString()),
                new XAttribute(WidthAttribute, element.Width.ToString(CultureInfo.InvariantCulture)),
                new XAttribute(HeightAttribute, element.Height.ToString(CultureInfo.InvariantCulture)),
                new XAttribute(ColorAttribute, element.Color.ToString()));

            foreach (var port in element.Ports)
            {
                var portElement = new XElement(PortElement,
                    new XAttribute(IdAttribute, port.Id.LocalId),
                    new XAttribute(NameAttribute, port.Name ?? ""),
                    new XAttribute(DescriptionAttribute, port.Description ?? ""),
                    new XAttribute(PositionAttribute, port.Position.ToString()),
                    new XAttribute(ColorAttribute, port.Color.ToString()),
                    new XAttribute(PortTypeAttribute, port.PortType == PortType.Input ? "Input" : "Output"));
                if (port.ComponentInstance != null)
                    portElement.Add(new XAttribute(InstanceAttribute, port.ComponentInstance.Id.LocalId));
                result.Add(portElement);
            }
            return result;
        }

        #endregion

        #region Read

        /// <summary>
        /// Reads the networks of a project from a file, keeping their ids. Call after the components were read.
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

            var root = XDocument.Load(file.FullName).Root;
            var project = flowNetworks.ProjectData;

            foreach (var element in root.Elements(FlowNetworkElement))
            {
                var network = new SimFlowNetwork((string)element.Attribute(NameAttribute), SimPoint.Parse((string)element.Attribute(PositionAttribute)),
                    (SimUserRole)Enum.Parse(typeof(SimUserRole), (string)element.Attribute(ManagerAttribute)));
                network.Id = new SimId((long)element.Attribute(IdAttribute));
                flowNetworks.NetworkRecord.Add(network);
                ReadFlowNetwork(element, network, project);
            }

            foreach (var element in root.Elements(SimNetworkElement))
            {
                var ports = new Dictionary<long, SimNetworkPort>();
                var instances = new List<(IElementWithComponent, long)>();
                var network = ReadSimNetwork(element, ports, instances);
                simNetworks.Add(network);
                foreach (var (networkElement, instanceId) in instances)
                    RestoreInstance(networkElement, instanceId, simNetworks.ProjectData);
            }
        }

        private static void ReadFlowNetwork(XElement element, SimFlowNetwork network, ProjectData project)
        {
            ReadFlowElement(element, network, project);
            network.IndexOfGeometricRepFile = (int)element.Attribute(GeometryFileAttribute);

            foreach (var nodeElement in element.Elements(FlowNodeElement))
            {
                var node = new SimFlowNetworkNode((string)nodeElement.Attribute(NameAttribute), SimPoint.Parse((string)nodeElement.Attribute(PositionAttribute)));
                node.Id = new SimId((long)nodeElement.Attribute(IdAttribute));
                network.AddElement(node);
                ReadFlowElement(nodeElement, node, project);
            }
            foreach (var childElement in element.Elements(FlowNetworkElement))
            {
                var child = new SimFlowNetwork((string)childElement.Attribute(NameAttribute), SimPoint.Parse((string)childElement.Attribute(PositionAttribute)),
                    network.Manager);
                child.Id = new SimId((long)childElement.Attribute(IdAttribute));
                network.AddElement(child);
                ReadFlowNetwork(childElement, child, project);
            }
            foreach (var edgeElement in element.Elements(FlowEdgeElement))
            {
                var start = FindNode(network, (long)edgeElement.Attribute(StartAttribute));
                var end = FindNode(network, (long)edgeElement.Attribute(EndAttribute));
                var edge = new SimFlowNetworkEdge((string)edgeElement.Attribute(NameAttribute), start, end);
                edge.Id = new SimId((long)edgeElement.Attribute(IdAttribute));
                network.AddElement(edge);
                ReadFlowElement(edgeElement, edge, project);
            }
        }

        private static SimFlowNetworkNode FindNode(SimFlowNetwork network, long localId)
        {
            if (network.ContainedNodes.TryGetValue(localId, out var node))
                return node;
            if (network.ContainedFlowNetworks.TryGetValue(localId, out var child))
                return child;
            throw new InvalidDataException(string.Format("The network {0} holds no node with id {1}", network.Name, localId));
        }

        private static void ReadFlowElement(XElement element, SimFlowNetworkElement target, ProjectData project)
        {
            target.Description = (string)element.Attribute(DescriptionAttribute);

            var instanceId = (long?)element.Attribute(InstanceAttribute);
            var instance = instanceId.HasValue ? FindInstance(project, instanceId.Value) : null;
            if (instance != null)
            {
                var type = target is SimFlowNetworkEdge ? SimInstanceType.SimulationNetworkEdge : SimInstanceType.SimulationNetworkNode;
                instance.Placements.Add(new SimInstancePlacementNetwork(target, type));
                target.Content = instance;
            }
        }

        private static SimNetwork ReadSimNetwork(XElement element, Dictionary<long, SimNetworkPort> ports, List<(IElementWithComponent, long)> instances)
        {
            var network = new SimNetwork((string)element.Attribute(NameAttribute));
            ReadSimElement(element, network, ports, instances);
            network.IndexOfGeometricRepFile = (int)element.Attribute(GeometryFileAttribute);

            foreach (var child in element.Elements())
            {
                if (child.Name == SimNetworkElement)
                    network.ContainedElements.Add(ReadSimNetwork(child, ports, instances));
                else if (child.Name == BlockElement)
                {
                    var block = new SimNetworkBlock((string)child.Attribute(NameAttribute), new SimPoint(0, 0));
                    ReadSimElement(child, block, ports, instances);
                    block.IsStatic = (bool)child.Attribute(StaticAttribute);
                    var instanceId = (long?)child.Attribute(InstanceAttribute);
                    if (instanceId.HasValue)
                        instances.Add((block, instanceId.Value));
                    network.ContainedElements.Add(block);
                }
            }
            foreach (var connectorElement in element.Elements(ConnectorElement))
            {
                var connector = new SimNetworkConnector(ports[(long)connectorElement.Attribute(SourceAttribute)],
                    ports[(long)connectorElement.Attribute(TargetAttribute)])
                {
                    Name = (string)connectorElement.Attribute(NameAttribute),
                    Description = (string)connectorElement.Attribute(DescriptionAttribute),
                    Color = ParseColor((string)connectorElement.Attribute(ColorAttribute)),
                };
                connector.Id = new SimId((long)connectorElement.Attribute(IdAttribute));
                foreach (var point in connectorElement.Elements(PointElement))
                    connector.Points.Add(SimPoint.Parse(point.Value));
                network.ContainedConnectors.Add(connector);
            }
            return network;
        }

        private static void ReadSimElement(XElement element, BaseSimNetworkElement target, Dictionary<long, SimNetworkPort> ports,
            List<(IElementWithComponent, long)> instances)
        {
            target.Id = new SimId((long)element.Attribute(IdAttribute));
            target.Description = (string)element.Attribute(DescriptionAttribute);
            target.Position = SimPoint.Parse((string)element.Attribute(PositionAttribute));
            target.Width = double.Parse((string)element.Attribute(WidthAttribute), CultureInfo.InvariantCulture);
            target.Height = double.Parse((string)element.Attribute(HeightAttribute), CultureInfo.InvariantCulture);
            target.Color = ParseColor((string)element.Attribute(ColorAttribute));

            foreach (var portElement in element.Elements(PortElement))
            {
                var port = new SimNetworkPort((string)portElement.Attribute(PortTypeAttribute) == "Input" ? PortType.Input : PortType.Output,
                    (string)portElement.Attribute(NameAttribute), SimPoint.Parse((string)portElement.Attribute(PositionAttribute)))
                {
                    Description = (string)portElement.Attribute(DescriptionAttribute),
                    Color = ParseColor((string)portElement.Attribute(ColorAttribute)),
                };
                port.Id = new SimId((long)portElement.Attribute(IdAttribute));
                target.Ports.Add(port);
                ports.Add(port.Id.LocalId, port);

                var instanceId = (long?)portElement.Attribute(InstanceAttribute);
                if (instanceId.HasValue)
                    instances.Add((port, instanceId.Value));
            }
        }

        private static void RestoreInstance(IElementWithComponent element, long instanceId, ProjectData project)
        {
            var instance = FindInstance(project, instanceId);
            if (instance == null)
                return;

            if (element is SimNetworkBlock block)
            {
                instance.Placements.Add(new SimInstancePlacementSimNetwork(block, SimInstanceType.SimulationNetworkBlock));
                block.RestoreComponentInstance(instance);
            }
            else if (element is SimNetworkPort port)
            {
                instance.Placements.Add(new SimInstancePlacementSimNetwork(port,
                    port.PortType == PortType.Input ? SimInstanceType.InPort : SimInstanceType.OutPort));
                port.ComponentInstance = instance;
            }
        }

        private static SimComponentInstance FindInstance(ProjectData project, long localId)
        {
            return project?.IdGenerator.GetById<SimComponentInstance>(new SimId(project.Owner, localId));
        }

        private static SimColor ParseColor(string text)
        {
            var argb = uint.Parse(text.TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return SimColor.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        #endregion
    }
}
