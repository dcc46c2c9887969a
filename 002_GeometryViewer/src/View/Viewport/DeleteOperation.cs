using SIMULTAN;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.Communication;
using SIMULTAN.Utils.UndoRedo;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace GeometryViewer.View.Viewport
{
    /// <summary>
    /// Deletes the selected geometry together with all geometry that is built from it
    /// (deleting a vertex also deletes its edges, the faces bounded by those edges, and so on)
    /// </summary>
    public class DeleteOperation
    {
        private CustomViewportVM parentVM;

        /// <summary>
        /// Command being invoked when the user wants to delete the selection
        /// </summary>
        public ICommand DeleteCommand { get; }

        /// <summary>
        /// Initializes a new instance of the DeleteOperation class
        /// </summary>
        /// <param name="parentVM">The viewport view model</param>
        public DeleteOperation(CustomViewportVM parentVM)
        {
            this.parentVM = parentVM;
            this.DeleteCommand = new LCommand(x => this.Start());
        }

        /// <summary>
        /// Deletes the current selection. Each model is handled in one undo step; geometry of models without the
        /// delete permission stays untouched
        /// </summary>
        public void Start()
        {
            if (parentVM.IsOperationOngoing)
                return;

            var selected = parentVM.SelectionModel.SelectedGeometry.Where(x => x.ModelGeometry != null).ToList();
            if (selected.Count == 0)
                return;

            var undoItems = new List<IUndoItem>();
            var removedPerModel = new List<(GeometryModelData model, List<BaseGeometry> removed)>();
            bool notAllowed = false;

            foreach (var modelGroup in selected.GroupBy(x => x.ModelGeometry).ToList())
            {
                var model = modelGroup.Key;
                if (!model.Model.Permissions.GeometryPermissions.HasFlag(GeometryOperationPermissions.DeleteGeometry))
                {
                    notAllowed = true;
                    continue;
                }

                var removed = CollectDependentGeometry(modelGroup);
                parentVM.SelectionModel.Deselect(removed);

                undoItems.Add(new GeometryRemoveUndoItem(removed, model));
                removedPerModel.Add((model, removed));
            }

            // Registering executes the items, which removes the geometry
            if (undoItems.Count == 1)
                parentVM.ParentVM.UndoManager.Register(undoItems[0]);
            else if (undoItems.Count > 1)
                parentVM.ParentVM.UndoManager.Register(new GroupUndoItem(undoItems));

            foreach (var entry in removedPerModel)
                entry.model.OnOperationFinished(entry.removed);

            if (notAllowed)
                CommunicationProvider.Instance.ShowMessage(Lang.GEO_LANG_OPERATION_NOT_ALLOWED, MessageType.Error);
        }

        /// <summary>
        /// Returns the geometry together with everything built from it, ordered so that containing geometry comes
        /// before the geometry it contains (volumes, faces, edge loops, polylines, edges, proxies, vertices)
        /// </summary>
        /// <param name="geometry">The geometry to delete</param>
        /// <returns>All geometry that has to be removed</returns>
        public static List<BaseGeometry> CollectDependentGeometry(IEnumerable<BaseGeometry> geometry)
        {
            var vertices = new HashSet<Vertex>();
            var proxies = new HashSet<ProxyGeometry>();
            var edges = new HashSet<Edge>();
            var containers = new HashSet<BaseEdgeContainer>();
            var faces = new HashSet<Face>();
            var volumes = new HashSet<Volume>();

            foreach (var geo in geometry)
            {
                switch (geo)
                {
                    case Vertex v:
                        vertices.Add(v);
                        break;
                    case ProxyGeometry p:
                        proxies.Add(p);
                        break;
                    case Edge e:
                        edges.Add(e);
                        break;
                    case BaseEdgeContainer c:
                        containers.Add(c);
                        break;
                    case Face f:
                        faces.Add(f);
                        break;
                    case Volume vol:
                        volumes.Add(vol);
                        break;
                }
            }

            //Propagate to the geometry which uses the deleted geometry
            foreach (var v in vertices)
            {
                edges.UnionWith(v.Edges);
                proxies.UnionWith(v.ProxyGeometries);
            }
            foreach (var e in edges)
                containers.UnionWith(e.PEdges.Select(x => x.Parent));
            foreach (var loop in containers.OfType<EdgeLoop>())
                faces.UnionWith(loop.Faces);
            foreach (var f in faces)
                volumes.UnionWith(f.PFaces.Select(x => x.Volume));

            var result = new List<BaseGeometry>();
            result.AddRange(volumes);
            result.AddRange(faces);
            result.AddRange(containers);
            result.AddRange(edges);
            result.AddRange(proxies);
            result.AddRange(vertices);
            return result;
        }
    }
}
