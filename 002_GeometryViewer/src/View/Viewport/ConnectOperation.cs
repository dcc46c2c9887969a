using SIMULTAN;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.Communication;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace GeometryViewer.View.Viewport
{
    /// <summary>
    /// Connects the selected geometry: vertices are connected by edges, a closed ring of edges becomes a face and
    /// faces become a volume
    /// </summary>
    public class ConnectOperation
    {
        private CustomViewportVM parentVM;

        /// <summary>
        /// Command which connects the current selection
        /// </summary>
        public ICommand ConnectCommand { get; }

        /// <summary>
        /// Initializes a new instance of the ConnectOperation class
        /// </summary>
        /// <param name="parentVM">The viewport view model</param>
        public ConnectOperation(CustomViewportVM parentVM)
        {
            this.parentVM = parentVM;
            this.ConnectCommand = new LCommand(x => this.Connect(), x => !this.parentVM.IsOperationOngoing);
        }

        /// <summary>
        /// Connects the selected geometry. The selection has to contain only vertices, only edges or only faces of one model.
        /// The new geometry is placed on the active layer (or on the layer of the first selected geometry) and selected afterwards
        /// </summary>
        private void Connect()
        {
            if (parentVM.IsOperationOngoing)
                return;

            var selected = parentVM.SelectionModel.SelectedGeometry.ToList();
            if (selected.Count == 0)
                return;

            var models = selected.Select(x => x.ModelGeometry).Distinct().ToList();
            if (models.Count != 1)
            {
                CommunicationProvider.Instance.ShowMessage(Lang.GEO_EXC_CONNECT_MULTIPLE_MODELS, MessageType.Error);
                return;
            }

            var model = models[0];
            if (!model.Model.Permissions.GeometryPermissions.HasFlag(GeometryOperationPermissions.Create))
            {
                CommunicationProvider.Instance.ShowMessage(Lang.GEO_LANG_OPERATION_NOT_ALLOWED, MessageType.Error);
                return;
            }

            Layer layer = parentVM.ParentVM.ActiveLayer;
            if (layer == null || layer.Model != model)
                layer = selected[0].Layer;

            List<BaseGeometry> created = null;

            model.StartBatchOperation();
            if (selected.All(x => x is Vertex))
                created = ConnectVertices(selected.Cast<Vertex>().ToList(), layer);
            else if (selected.All(x => x is Edge))
                created = ConnectEdges(selected.Cast<Edge>().ToList(), layer);
            else if (selected.All(x => x is Face))
                created = ConnectFaces(selected.Cast<Face>().ToList(), layer);
            model.EndBatchOperation();

            if (created == null || created.Count == 0)
            {
                CommunicationProvider.Instance.ShowMessage(Lang.GEO_MESSAGE_CONNECTUNCLEAR, MessageType.Warn);
                return;
            }

            parentVM.ParentVM.UndoManager.Register(new GeometryAddUndoItem(created, model));
            parentVM.SelectionModel.Select(created.Where(x => parentVM.SelectOperation.CanSelect(x)), true);
            model.OnOperationFinished(created);
        }

        /// <summary>
        /// Connects the vertices in selection order by edges. Pairs that are already connected get no new edge
        /// </summary>
        private static List<BaseGeometry> ConnectVertices(List<Vertex> vertices, Layer layer)
        {
            var created = new List<BaseGeometry>();
            if (vertices.Count < 2)
                return created;

            for (int i = 0; i < vertices.Count - 1; i++)
            {
                var v0 = vertices[i];
                var v1 = vertices[i + 1];
                if (!v0.Edges.Any(x => x.Vertices.Contains(v1)))
                    created.Add(new Edge(layer, Lang.GEO_EDGE_DEFAULTNAME, new Vertex[] { v0, v1 }));
            }

            return created;
        }

        /// <summary>
        /// Creates a face bounded by the edges. The edges have to form one closed ring (every vertex used by exactly two edges)
        /// </summary>
        private static List<BaseGeometry> ConnectEdges(List<Edge> edges, Layer layer)
        {
            var created = new List<BaseGeometry>();
            if (edges.Count < 3)
                return created;

            var vertexUse = edges.SelectMany(x => x.Vertices).GroupBy(x => x).ToList();
            if (vertexUse.Any(x => x.Count() != 2) || vertexUse.Count != edges.Count)
                return created;

            var loop = new EdgeLoop(layer, Lang.GEO_EDGELOOP_DEFAULTNAME, edges);
            created.Add(loop);
            created.Add(new Face(layer, Lang.GEO_FACE_DEFAULTNAME, loop));
            return created;
        }

        /// <summary>
        /// Creates a volume from the faces. The faces have to form a closed hull (every edge used by exactly two faces)
        /// </summary>
        private static List<BaseGeometry> ConnectFaces(List<Face> faces, Layer layer)
        {
            var created = new List<BaseGeometry>();
            if (faces.Count < 4)
                return created;

            var edgeUse = faces.SelectMany(x => x.Boundary.Edges.Select(e => e.Edge)).GroupBy(x => x);
            if (edgeUse.Any(x => x.Count() != 2))
                return created;

            created.Add(new Volume(layer, Lang.GEO_VOLUME_DEFAULTNAME, faces));
            return created;
        }
    }
}
