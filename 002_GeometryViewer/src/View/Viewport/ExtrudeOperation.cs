using HelixToolkit.Wpf.SharpDX;
using SIMULTAN;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI;
using SIMULTAN.UI.Communication;
using SIMULTAN.UI.Controls.MouseFollowWindow;
using SIMULTAN.UI.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace GeometryViewer.View.Viewport
{
    /// <summary>
    /// Event args of the <see cref="ExtrudeOperation.ExtrudeFinished"/> event
    /// </summary>
    public class ExtrudeFinishedEventArgs : GeometryTransformFinishedEventArgs
    {
        /// <summary>
        /// The geometry the extrusion has created (new vertices, edges, faces and volumes)
        /// </summary>
        public IEnumerable<BaseGeometry> ExtrudedGeometry { get; }

        /// <summary>
        /// Initializes a new instance of the ExtrudeFinishedEventArgs class
        /// </summary>
        /// <param name="isCommitted">True when the extrusion was committed, False when it was aborted</param>
        /// <param name="snapGeometry">The geometry the moved vertices snapped to at the end, or null</param>
        /// <param name="affectedGeometry">All geometry touched by the extrusion</param>
        /// <param name="extrudedGeometry">The geometry the extrusion has created</param>
        public ExtrudeFinishedEventArgs(bool isCommitted, BaseGeometry snapGeometry, IEnumerable<BaseGeometry> affectedGeometry,
            IEnumerable<BaseGeometry> extrudedGeometry)
            : base(isCommitted, snapGeometry, affectedGeometry)
        {
            this.ExtrudedGeometry = extrudedGeometry;
        }
    }

    /// <summary>
    /// Extrudes vertices into edges, edges into faces and faces into volumes.
    /// The new geometry is created at once and its vertices are then moved with the <see cref="MoveOperation"/>.
    /// </summary>
    public class ExtrudeOperation
    {
        private CustomViewportVM parentVM;

        /// <summary>
        /// The geometry created by the running extrusion, in creation order (vertices first)
        /// </summary>
        private List<BaseGeometry> extrudedGeometry = new List<BaseGeometry>();
        private bool isRunning = false;

        /// <summary>
        /// Invoked when the extrusion was committed or aborted. Handlers may switch off the undo item and the
        /// OperationFinished notification through <see cref="GeometryTransformFinishedEventArgs.RegisterUndo"/> and
        /// <see cref="GeometryTransformFinishedEventArgs.InvokeOperationFinished"/>
        /// </summary>
        public event EventHandler<ExtrudeFinishedEventArgs> ExtrudeFinished;

        /// <summary>
        /// Command being invoked when the user wants to extrude the selection
        /// </summary>
        public ICommand ExtrudeCommand { get; }

        /// <summary>
        /// Initializes a new instance of the ExtrudeOperation class
        /// </summary>
        /// <param name="parentVM">The viewport view model</param>
        public ExtrudeOperation(CustomViewportVM parentVM)
        {
            this.parentVM = parentVM;
            this.ExtrudeCommand = new LCommand(x => this.Start(parentVM.ViewportControl));
        }

        /// <summary>
        /// Extrudes the current selection: selected faces become volumes, selected edges become faces and
        /// selected vertices become edges
        /// </summary>
        /// <param name="viewport">The viewport the operation runs in</param>
        public void Start(Viewport3DX viewport)
        {
            if (parentVM.IsOperationOngoing || isRunning)
                return;

            var selection = parentVM.SelectionModel.SelectedGeometry.ToList();
            var faces = selection.OfType<Face>().ToList();
            var edges = selection.OfType<Edge>().ToList();
            var vertices = selection.OfType<Vertex>().ToList();

            if (faces.Count == 0 && edges.Count == 0 && vertices.Count == 0)
                return;

            var models = faces.Cast<BaseGeometry>().Concat(edges).Concat(vertices).Select(x => x.ModelGeometry).Distinct().ToList();
            if (models.Count != 1)
                return;
            if (!models[0].Model.Permissions.GeometryPermissions.HasFlag(GeometryOperationPermissions.AddRemoveDelete))
            {
                CommunicationProvider.Instance.ShowMessage(Lang.GEO_LANG_OPERATION_NOT_ALLOWED, MessageType.Error);
                return;
            }

            var model = models[0];
            model.StartBatchOperation();

            //Copies of all involved vertices, connected to their originals by side edges
            var allVertices = vertices
                .Concat(edges.SelectMany(x => x.Vertices))
                .Concat(faces.SelectMany(f => f.Boundary.Edges.SelectMany(e => e.Edge.Vertices)))
                .Distinct().ToList();
            var vertexCopies = new Dictionary<Vertex, Vertex>();
            var sideEdges = new Dictionary<Vertex, Edge>();
            foreach (var v in allVertices)
            {
                var copy = new Vertex(v.Layer, Lang.GEO_VERTEX_DEFAULTNAME, v.Position);
                vertexCopies.Add(v, copy);
                extrudedGeometry.Add(copy);

                var side = new Edge(v.Layer, Lang.GEO_EDGE_DEFAULTNAME, new Vertex[] { v, copy });
                sideEdges.Add(v, side);
                extrudedGeometry.Add(side);
            }

            //Copies of all involved edges, connected to their originals by side faces
            var allEdges = edges.Concat(faces.SelectMany(f => f.Boundary.Edges.Select(e => e.Edge))).Distinct().ToList();
            var edgeCopies = new Dictionary<Edge, Edge>();
            var sideFaces = new Dictionary<Edge, Face>();
            foreach (var e in allEdges)
            {
                var copy = new Edge(e.Layer, Lang.GEO_EDGE_DEFAULTNAME, new Vertex[] { vertexCopies[e.Vertices[0]], vertexCopies[e.Vertices[1]] });
                edgeCopies.Add(e, copy);
                extrudedGeometry.Add(copy);

                var loop = new EdgeLoop(e.Layer, Lang.GEO_EDGELOOP_DEFAULTNAME, new Edge[] { e, sideEdges[e.Vertices[1]], copy, sideEdges[e.Vertices[0]] });
                extrudedGeometry.Add(loop);
                var sideFace = new Face(e.Layer, Lang.GEO_FACE_DEFAULTNAME, loop);
                sideFaces.Add(e, sideFace);
                extrudedGeometry.Add(sideFace);
            }

            //Copies of the faces, closed to volumes together with the side faces
            foreach (var f in faces)
            {
                var loop = new EdgeLoop(f.Layer, Lang.GEO_EDGELOOP_DEFAULTNAME, f.Boundary.Edges.Select(x => edgeCopies[x.Edge]));
                extrudedGeometry.Add(loop);
                var copy = new Face(f.Layer, Lang.GEO_FACE_DEFAULTNAME, loop, f.Orientation);
                extrudedGeometry.Add(copy);

                var volumeFaces = new List<Face> { f, copy };
                volumeFaces.AddRange(f.Boundary.Edges.Select(x => sideFaces[x.Edge]));
                var volume = new Volume(f.Layer, Lang.GEO_VOLUME_DEFAULTNAME, volumeFaces);
                extrudedGeometry.Add(volume);
            }

            model.EndBatchOperation();

            //Faces are extruded along their normal
            var directions = faces.Select(x => x.Normal).ToList();
            var reference = faces.Count > 0 ? faces[0].Center() :
                (edges.Count > 0 ? edges[0].Vertices[0].Position : vertices[0].Position);

            StartMove(viewport, vertexCopies.Values.ToList(), reference, directions);
        }

        /// <summary>
        /// Extrudes each of the given vertices into a new edge. The end points of the new edges follow the mouse.
        /// </summary>
        /// <param name="viewport">The viewport the operation runs in</param>
        /// <param name="vertices">The vertices to extrude</param>
        /// <param name="layer">The layer of the new geometry. When null, the layer of each vertex is used</param>
        public void StartExtrudeVertices(Viewport3DX viewport, List<Vertex> vertices, Layer layer = null)
        {
            if (isRunning || vertices.Count == 0)
                return;

            var model = vertices[0].ModelGeometry;
            model.StartBatchOperation();

            var newVertices = new List<Vertex>();
            foreach (var v in vertices)
            {
                var targetLayer = layer ?? v.Layer;
                var copy = new Vertex(targetLayer, Lang.GEO_VERTEX_DEFAULTNAME, v.Position);
                newVertices.Add(copy);
                extrudedGeometry.Add(copy);

                var edge = new Edge(targetLayer, Lang.GEO_EDGE_DEFAULTNAME, new Vertex[] { v, copy });
                extrudedGeometry.Add(edge);
            }

            model.EndBatchOperation();

            StartMove(viewport, newVertices, vertices[0].Position,
                vertices[0].Edges.Where(x => !extrudedGeometry.Contains(x)).Select(x => x.Direction()).ToList());
        }

        private void StartMove(Viewport3DX viewport, List<Vertex> movingVertices, SimPoint3D referencePoint, List<SimVector3D> directions)
        {
            isRunning = true;

            parentVM.MoveOperation.TransformFinished += this.MoveOperation_TransformFinished;
            parentVM.MoveOperation.Start(viewport, movingVertices, referencePoint,
                new List<PositionModeEnum>() { PositionModeEnum.Relative, PositionModeEnum.Relative2D, PositionModeEnum.Absolute });

            //Offer the extrusion directions for snapping
            parentVM.OverlayVM.SnapReferencePoint = referencePoint.ToPoint3D();
            parentVM.OverlayVM.SnapDirection.Clear();
            foreach (var dir in directions)
            {
                parentVM.OverlayVM.SnapDirection.Add(dir.ToVector3D());
                parentVM.OverlayVM.SnapDirection.Add(-dir.ToVector3D());
            }
        }

        /// <summary>
        /// Commits the running extrusion at the current position
        /// </summary>
        public void Commit()
        {
            if (isRunning)
                parentVM.MoveOperation.Commit();
        }

        /// <summary>
        /// Aborts the running extrusion and removes the geometry created by it
        /// </summary>
        public void Abort()
        {
            if (isRunning)
                parentVM.MoveOperation.Abort();
        }

        private void MoveOperation_TransformFinished(object sender, GeometryTransformFinishedEventArgs e)
        {
            parentVM.MoveOperation.TransformFinished -= this.MoveOperation_TransformFinished;
            isRunning = false;

            // The created geometry is removed on abort, so the move does not need to restore positions,
            // and the extrusion registers its own undo step instead of the move's
            e.UndoTransform = false;
            e.RegisterUndo = false;
            e.InvokeOperationFinished = false;

            var created = extrudedGeometry;
            extrudedGeometry = new List<BaseGeometry>();

            var args = new ExtrudeFinishedEventArgs(e.IsCommitted, e.SnapGeometry, e.AffectedGeometry, created);
            ExtrudeFinished?.Invoke(this, args);

            var model = created.FirstOrDefault()?.ModelGeometry;
            if (model == null)
                return;

            if (e.IsCommitted)
            {
                if (args.RegisterUndo)
                    parentVM.ParentVM.UndoManager.Register(new GeometryAddUndoItem(created, model));
                if (args.InvokeOperationFinished)
                    model.OnOperationFinished(created);
            }
            else
            {
                model.StartBatchOperation();
                // Reverse creation order, so that no geometry is removed while something still references it
                for (int i = created.Count - 1; i >= 0; i--)
                    created[i].RemoveFromModel();
                model.EndBatchOperation();
            }
        }
    }
}
