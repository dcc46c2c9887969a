using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SimNetworks;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Exchange.SimNetworkConnectors
{
    /// <summary>
    /// Represents a <see cref="SimNetwork"/> in a geometry model: each block and each port is a vertex (blocks carry a cube proxy),
    /// each connector is an edge between the vertices of its ports. The network's 2D positions are placed in the XZ plane.
    /// The network elements remember their geometry in <see cref="BaseSimNetworkElement.RepresentationReference"/>, so that a saved
    /// model is connected again when it is loaded.
    /// Ports of static blocks keep their offset to the block when the block's vertex is moved.
    /// </summary>
    public class SimNetworkGeometryModelConnector
    {
        /// <summary>
        /// The geometry model
        /// </summary>
        public GeometryModel GeometryModel { get; }
        /// <summary>
        /// The network
        /// </summary>
        public SimNetwork Network { get; }

        private Dictionary<SimNetworkBlock, Vertex> blocks = new Dictionary<SimNetworkBlock, Vertex>();
        private Dictionary<SimNetworkPort, Vertex> ports = new Dictionary<SimNetworkPort, Vertex>();
        private Dictionary<SimNetworkConnector, Edge> connectors = new Dictionary<SimNetworkConnector, Edge>();
        private Dictionary<SimNetworkPort, SimVector3D> portOffsets = new Dictionary<SimNetworkPort, SimVector3D>();

        /// <summary>
        /// Initializes a new instance of the SimNetworkGeometryModelConnector class. Creates the geometry for network elements which
        /// have none in the model yet
        /// </summary>
        /// <param name="geometryModel">The geometry model</param>
        /// <param name="network">The network</param>
        public SimNetworkGeometryModelConnector(GeometryModel geometryModel, SimNetwork network)
        {
            this.GeometryModel = geometryModel;
            this.Network = network;
            Synchronize();
        }

        private T Represented<T>(Data.GeometricReference reference) where T : BaseGeometry
        {
            if (reference.FileId != GeometryModel.File.Key)
                return null;
            var geometry = GeometryModel.Geometry.GeometryFromId(reference.GeometryId) as T;
            return geometry != null && geometry.IsInModel ? geometry : null;
        }

        private Data.GeometricReference Reference(BaseGeometry geometry)
        {
            return new Data.GeometricReference(GeometryModel.File.Key, geometry.Id);
        }

        private static SimPoint3D ToSpace(SimPoint point)
        {
            return new SimPoint3D(point.X, 0, point.Y);
        }

        /// <summary>
        /// Creates missing geometry for the network elements and connects existing geometry by name
        /// </summary>
        private void Synchronize()
        {
            var data = GeometryModel.Geometry;
            var layer = data.Layers.FirstOrDefault();
            if (layer == null)
            {
                layer = new Layer(data, Network.Name);
                data.Layers.Add(layer);
            }

            data.StartBatchOperation();
            foreach (var block in Network.ContainedElements.OfType<SimNetworkBlock>())
            {
                var vertex = Represented<Vertex>(block.RepresentationReference);
                if (vertex == null)
                {
                    vertex = new Vertex(layer, block.Name, ToSpace(block.Position));
                    ProxyShapeGenerator.GenerateCube(layer, block.Name, vertex, new SimPoint3D(1, 1, 1));
                    block.RepresentationReference = Reference(vertex);
                }
                blocks[block] = vertex;

                foreach (var port in block.Ports)
                {
                    var portVertex = Represented<Vertex>(port.RepresentationReference);
                    if (portVertex == null)
                    {
                        portVertex = new Vertex(layer, port.Name, ToSpace(block.Position) + new SimVector3D(port.Position.X, 0, port.Position.Y));
                        port.RepresentationReference = Reference(portVertex);
                    }
                    ports[port] = portVertex;
                    portOffsets[port] = portVertex.Position - vertex.Position;
                }
            }
            foreach (var connector in Network.ContainedConnectors)
            {
                if (!ports.TryGetValue(connector.Source, out var source) || !ports.TryGetValue(connector.Target, out var target))
                    continue;
                var edge = Represented<Edge>(connector.RepresentationReference);
                if (edge == null)
                {
                    edge = new Edge(layer, connector.Name, new Vertex[] { source, target });
                    connector.RepresentationReference = Reference(edge);
                }
                connectors[connector] = edge;
            }
            data.EndBatchOperation();
        }

        /// <summary>
        /// Returns True when the geometry represents a static block or one of its ports
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <returns>True for geometry of static blocks</returns>
        public bool IstAssociatedWithStaticBlock(BaseGeometry geometry)
        {
            if (geometry is ProxyGeometry proxy)
                geometry = proxy.Vertex;
            return blocks.Any(x => x.Key.IsStatic && x.Value == geometry)
                || ports.Any(x => x.Value == geometry && x.Key.ParentNetworkElement is SimNetworkBlock b && b.IsStatic);
        }

        /// <summary>
        /// Returns the network elements represented by the geometry (blocks and ports for vertices, connectors for edges)
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <returns>The network elements</returns>
        public IEnumerable<ISimNetworkElement> GetNetworkElements(BaseGeometry geometry)
        {
            if (geometry is ProxyGeometry proxy)
                geometry = proxy.Vertex;
            return blocks.Where(x => x.Value == geometry).Select(x => (ISimNetworkElement)x.Key)
                .Concat(ports.Where(x => x.Value == geometry).Select(x => (ISimNetworkElement)x.Key))
                .Concat(connectors.Where(x => x.Value == geometry).Select(x => (ISimNetworkElement)x.Key))
                .ToList();
        }

        private SimNetworkBlock StaticBlockOf(BaseGeometry geometry)
        {
            if (geometry is ProxyGeometry proxy)
                geometry = proxy.Vertex;
            var block = blocks.FirstOrDefault(x => x.Value == geometry).Key
                ?? ports.FirstOrDefault(x => x.Value == geometry).Key?.ParentNetworkElement as SimNetworkBlock;
            return block != null && block.IsStatic ? block : null;
        }

        /// <summary>
        /// Returns the geometry which moves together with the geometry: for a static block (or one of its ports) the vertices of the
        /// block and of all its ports, otherwise the geometry itself
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <returns>The geometry to move</returns>
        public IEnumerable<BaseGeometry> GetStaticGroupGeometries(BaseGeometry geometry)
        {
            var block = StaticBlockOf(geometry);
            if (block == null || !blocks.TryGetValue(block, out var blockVertex))
                return new BaseGeometry[] { geometry };
            var result = new List<BaseGeometry> { blockVertex };
            result.AddRange(block.Ports.Where(p => ports.ContainsKey(p)).Select(p => ports[p]));
            return result;
        }

        /// <summary>
        /// Starts moving or rotating a part of a static group (e.g. one port of a static block without the block)
        /// </summary>
        /// <param name="geometry">The geometry which is moved</param>
        /// <returns>The geometry to move (only the geometry itself)</returns>
        public IEnumerable<BaseGeometry> StartMoveRotatePartialOperation(BaseGeometry geometry)
        {
            return new BaseGeometry[] { geometry };
        }

        /// <summary>
        /// Ends moving or rotating a part of a static group: the offsets of the ports to their blocks are taken from the new positions
        /// </summary>
        /// <param name="transformedGeometry">The moved geometry</param>
        public void EndPartialTransform(IEnumerable<BaseGeometry> transformedGeometry)
        {
            foreach (var block in transformedGeometry.Select(StaticBlockOf).Where(x => x != null).Distinct().ToList())
                foreach (var port in block.Ports)
                    if (ports.TryGetValue(port, out var portVertex))
                        portOffsets[port] = portVertex.Position - blocks[block].Position;
        }

        /// <summary>
        /// Moves the port vertices of static blocks along with the moved block vertices (keeping the ports' offsets)
        /// </summary>
        /// <param name="movedVertices">The moved vertices</param>
        public void UpdateStaticConnectors(List<Vertex> movedVertices)
        {
            var moved = new HashSet<Vertex>(movedVertices);
            var data = GeometryModel.Geometry;
            data.StartBatchOperation();
            foreach (var block in blocks.Where(x => x.Key.IsStatic && moved.Contains(x.Value)))
                foreach (var port in block.Key.Ports)
                    if (ports.TryGetValue(port, out var portVertex) && !moved.Contains(portVertex))
                        portVertex.Position = block.Value.Position + portOffsets[port];
            data.EndBatchOperation();
        }
    }
}
