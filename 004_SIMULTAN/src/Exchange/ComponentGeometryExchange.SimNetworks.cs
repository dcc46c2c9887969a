using SIMULTAN.Data.FlowNetworks;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Exchange.SimNetworkConnectors;
using SIMULTAN.Serializer.SimGeo;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SIMULTAN.Exchange
{
    public partial class ComponentGeometryExchange
    {
        /// <summary>
        /// The connectors between geometry models and the networks they represent
        /// </summary>
        public Dictionary<GeometryModel, SimNetworkGeometryModelConnector> SimNetworkModelConnectors { get; } =
            new Dictionary<GeometryModel, SimNetworkGeometryModelConnector>();

        /// <summary>
        /// Connects a model which represents a network (<see cref="SimNetwork.IndexOfGeometricRepFile"/>) with the network
        /// </summary>
        /// <param name="model">The model</param>
        private void ConnectNetwork(GeometryModel model)
        {
            if (model.File == null || ProjectData.SimNetworks == null || SimNetworkModelConnectors.ContainsKey(model))
                return;
            var network = AllSimNetworks(ProjectData.SimNetworks).FirstOrDefault(n => n.IndexOfGeometricRepFile == model.File.Key);
            if (network != null)
                SimNetworkModelConnectors[model] = new SimNetworkGeometryModelConnector(model, network);
        }

        private static IEnumerable<SimNetwork> AllSimNetworks(IEnumerable<SimNetwork> networks)
        {
            foreach (var network in networks)
            {
                yield return network;
                foreach (var child in AllSimNetworks(network.ContainedElements.OfType<SimNetwork>()))
                    yield return child;
            }
        }

        /// <summary>
        /// Creates a geometry file representing a network: the file is added to the project's resources, the model is registered
        /// in the project (the caller removes that registration when it no longer needs the model) and the network remembers the file
        /// </summary>
        /// <param name="network">The network</param>
        /// <param name="targetFile">The geometry file to create</param>
        /// <param name="dispatcherTimerFactory">The timer factory for the model data</param>
        /// <returns>The model, or null when the file could not be written</returns>
        /// <exception cref="ModelInconsistentException">Thrown when the created geometry is inconsistent</exception>
        public GeometryModel ConvertSimNetwork(SimNetwork network, FileInfo targetFile, IDispatcherTimerFactory dispatcherTimerFactory)
        {
            File.WriteAllText(targetFile.FullName, "");
            var resource = ProjectData.AssetManager.AddResourceEntry(targetFile);
            var data = new GeometryModelData(dispatcherTimerFactory);
            data.Layers.Add(new Layer(data, network.Name));
            var model = new GeometryModel(network.Name, resource, OperationPermission.None, data);
            var connector = new SimNetworkGeometryModelConnector(model, network);
            network.RepresentationReference = new Data.GeometricReference(resource.Key, ulong.MaxValue);

            if (!SimGeoIO.Save(model, resource, SimGeoIO.WriteMode.Plaintext))
                return null;

            network.IndexOfGeometricRepFile = resource.Key;
            SimNetworkModelConnectors[model] = connector;
            ProjectData.GeometryModels.AddGeometryModel(model);
            return model;
        }

        /// <summary>
        /// Creates a geometry file representing a flow network: each node (and each nested network) is a vertex in the XZ plane,
        /// each edge an edge between the vertices of its nodes. The file is added to the project's resources, the model is
        /// registered in the project (the caller removes that registration when it no longer needs the model) and the network
        /// remembers the file
        /// </summary>
        /// <param name="network">The network</param>
        /// <param name="targetFile">The geometry file to create</param>
        /// <param name="dispatcherTimerFactory">The timer factory for the model data</param>
        /// <returns>The model, or null when the file could not be written</returns>
        /// <exception cref="ModelInconsistentException">Thrown when the created geometry is inconsistent</exception>
        public GeometryModel ConvertNetwork(SimFlowNetwork network, FileInfo targetFile, IDispatcherTimerFactory dispatcherTimerFactory)
        {
            File.WriteAllText(targetFile.FullName, "");
            var resource = ProjectData.AssetManager.AddResourceEntry(targetFile);
            var data = new GeometryModelData(dispatcherTimerFactory);
            var layer = new Layer(data, network.Name);
            data.Layers.Add(layer);
            var model = new GeometryModel(network.Name, resource, OperationPermission.None, data);

            data.StartBatchOperation();
            var vertices = new Dictionary<SimFlowNetworkNode, Vertex>();
            foreach (var node in network.ContainedNodes.Values.Cast<SimFlowNetworkNode>().Concat(network.ContainedFlowNetworks.Values))
            {
                var vertex = new Vertex(layer, node.Name, new SimPoint3D(node.Position.X, 0, node.Position.Y));
                vertices[node] = vertex;
                node.RepresentationReference = new Data.GeometricReference(resource.Key, vertex.Id);
            }
            foreach (var edge in network.ContainedEdges.Values)
                if (vertices.TryGetValue(edge.Start, out var start) && vertices.TryGetValue(edge.End, out var end) && start != end)
                {
                    var geometry = new Edge(layer, edge.Name, new Vertex[] { start, end });
                    edge.RepresentationReference = new Data.GeometricReference(resource.Key, geometry.Id);
                }
            data.EndBatchOperation();

            if (!SimGeoIO.Save(model, resource, SimGeoIO.WriteMode.Plaintext))
                return null;

            network.IndexOfGeometricRepFile = resource.Key;
            ProjectData.GeometryModels.AddGeometryModel(model);
            return model;
        }
    }
}
