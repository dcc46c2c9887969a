/*
 * Lets the user draw a polyline in the viewport as a chain of vertices and edges on the last
 * active layer. Start creates a temporary vertex where the camera's view ray meets a reference
 * plane and hands it to the move operation. When that move is committed, the vertex, or an
 * existing vertex it snapped to, becomes the reference vertex and the extrude operation is started
 * from it. Each committed extrusion adds geometry, registers a DrawPolylineUndoItem and restarts
 * extrusion from the new vertex. A non-committed extrusion ends the drawing, and the undo items'
 * events let undo and redo move the extrusion back and forth along the chain meanwhile.
 */
using GeometryViewer.Model;
using HelixToolkit.Wpf.SharpDX;
using SIMULTAN;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.Communication;
using SIMULTAN.UI.Controls.MouseFollowWindow;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using SIMULTAN.Utils.UndoRedo;
using SharpDX;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using Vector3 = SharpDX.Vector3;
using Point = System.Windows.Point;

namespace GeometryViewer.View.Viewport
{
    public class DrawPolylineOperation
    {
        /// <summary>
        /// Runs Start and can execute only while the viewport has no other operation ongoing.
        /// </summary>
        public ICommand DrawPolylineCommand { get; private set; }

        /// <summary>
        /// None is idle, FirstPoint while the start vertex is being placed by the move operation,
        /// SecondPoint while the first edge is extruded, and NextPoint once at least one segment
        /// was committed; SecondPoint is what tells an abort with nothing drawn apart from a
        /// finished polyline.
        /// </summary>
        private enum DrawPolygonMode
        {
            None,
            FirstPoint,
            SecondPoint,
            NextPoint,
        }

        private DrawPolygonMode mode;
        /// <summary>
        /// Holds only the start vertex during the first move; it is replaced by the snapped vertex
        /// if the move snapped to one.
        /// </summary>
        private List<Vertex> vertices;
        /// <summary>
        /// Per-segment undo items; they are unregistered when drawing ends and replaced by a single
        /// GeometryAddUndoItem.
        /// </summary>
        private List<IUndoItem> undoItems;
        /// <summary>
        /// Every geometry created by this drawing, kept so an early abort can remove it and the
        /// final undo item and face detection can use it.
        /// </summary>
        private List<BaseGeometry> addedGeometry;
        /// <summary>
        /// The vertex the next extrusion starts from, and the vertex whose model a snap target must
        /// belong to.
        /// </summary>
        private Vertex referenceVertex;

        private CustomViewportVM parentVM;

        public DrawPolylineOperation(CustomViewportVM parentVM)
        {
            this.parentVM = parentVM;
            DrawPolylineCommand = new LCommand((object x) =>
            {
                Start();
            },
            (object x) =>
            {
                return !parentVM.IsOperationOngoing;
            });
        }

        /// <summary>
        /// Start the operation
        /// </summary>
        public void Start()
        {
            // A second call while drawing is in progress does nothing.
            if (mode != DrawPolygonMode.None && parentVM.IsOperationOngoing) { return; }
            // Without add/remove permission on the active layer nothing is drawn and
            // IsOperationOngoing is not set.
            if (parentVM.ParentVM.LastActiveLayer.Model.Model.Permissions.GeometryPermissions.HasFlag(GeometryOperationPermissions.AddRemoveDelete))
            {
                parentVM.IsOperationOngoing = true;
                //Make layer (ancestors) visible
                Layer visitor = parentVM.ParentVM.LastActiveLayer;
                // Walks from the active layer up through its parents so the new geometry is not
                // drawn on a hidden layer.
                while (visitor != null)
                {
                    visitor.IsVisible = true;
                    visitor = visitor.Parent;
                }

                //Add first vertex
                mode = DrawPolygonMode.FirstPoint;
                SharpDX.Plane? referencePoint = parentVM.LastDrawPlane;
                // Without a stored draw plane, a plane facing the camera is built through a point
                // one look-direction length in front of the camera, or through the mean position
                // of the selected geometry's vertices when any exist; Distinct keeps shared
                // vertices from being counted twice in that mean.
                if (!referencePoint.HasValue)
                {
                    Point3D refPoint = parentVM.Camera.Position + parentVM.Camera.LookDirection;
                    var snapVertices = parentVM.SelectionModel.SelectedGeometry.SelectMany(x => BaseGeometryAlgorithms.GetVertices(x)).Distinct().ToList();
                    if (snapVertices.Count > 0) { refPoint = snapVertices.Average(x => x.Position).ToPoint3D(); }

                    referencePoint = new SharpDX.Plane(refPoint.ToVector3(), parentVM.Camera.LookDirection.ToVector3());
                }
                // The start vertex is placed where the camera's central view ray hits the
                // reference plane.
                Ray mouseRay = new Ray(parentVM.Camera.Position.ToVector3(), parentVM.Camera.LookDirection.ToVector3());
                referencePoint.Value.Intersects(ref mouseRay, out Vector3 startPoint);

                referenceVertex = new Vertex(parentVM.ParentVM.LastActiveLayer, Lang.GEO_VERTEX_DEFAULTNAME, startPoint.ToSimPoint3D());
                vertices = new List<Vertex>() { referenceVertex };
                undoItems = new List<IUndoItem>();
                // addedGeometry starts with the temporary vertex so an abort at the first edge
                // removes it too.
                addedGeometry = new List<BaseGeometry>() { referenceVertex };

                parentVM.MoveOperation.TransformFinished += MoveOperation_FirstMoveFinished;
                // The move operation is given absolute position mode so the user sets the start
                // vertex's location directly.
                parentVM.MoveOperation.Start(parentVM.ViewportControl, vertices, vertices[0].Position, new List<PositionModeEnum> { PositionModeEnum.Absolute });
            }
        }

        public void KeyDown(KeyEventArgs args)
        {
            // While drawing, the accept gesture commits the pending extrusion when the move
            // operation reports keyboard input and aborts it otherwise; the event is marked
            // handled only while a drawing is active.
            if (UserSettings.AcceptGesture.Matches(parentVM.ViewportControl, args))
            {
                if (mode != DrawPolygonMode.None)
                {
                    if (parentVM.MoveOperation.HasKeyboardInput)
                    {
                        parentVM.ExtrudeOperation.Commit();
                    }
                    else
                    {
                        parentVM.ExtrudeOperation.Abort();
                    }
                    args.Handled = true;
                }
            }
        }

        private void MoveOperation_FirstMoveFinished(object sender, GeometryTransformFinishedEventArgs args)
        {
            // The move's own undo handling and finished notification are switched off, since this
            // class registers its own undo items and notifies the model once at the end; the
            // handler is detached so it runs only for this first move.
            args.UndoTransform = false;
            args.RegisterUndo = false;
            args.InvokeOperationFinished = false;
            parentVM.MoveOperation.TransformFinished -= MoveOperation_FirstMoveFinished;

            // A cancelled first move removes the temporary vertex and ends the operation before
            // anything is registered.
            if (!args.IsCommitted)
            {
                vertices.First().RemoveFromModel();
                mode = DrawPolygonMode.None;
                parentVM.IsOperationOngoing = false;
                return;
            }

            // Snapping counts only when the target is a vertex of the same model geometry as the
            // temporary vertex; then the temporary vertex is deleted, taken out of addedGeometry,
            // and the existing vertex is used, with its edge directions in both senses offered as
            // snap directions.
            bool useSnappedVertex = args.SnapGeometry != null && args.SnapGeometry is Vertex && args.SnapGeometry.ModelGeometry == referenceVertex.ModelGeometry;
            if (useSnappedVertex)
            {
                Vertex snapped = args.SnapGeometry as Vertex;
                vertices.First().RemoveFromModel();
                vertices.Clear();
                vertices.Add(snapped);
                addedGeometry.Remove(referenceVertex);
                parentVM.OverlayVM.SnapReferencePoint = snapped.Position.ToPoint3D();

                parentVM.OverlayVM.SnapDirection.Clear();
                parentVM.OverlayVM.SnapDirection.AddRange(snapped.Edges.Select(x => x.Direction().ToVector3D()));
                parentVM.OverlayVM.SnapDirection.AddRange(snapped.Edges.Select(x => -x.Direction().ToVector3D()));
            }

            referenceVertex = vertices[0];
            // A new start vertex gets an undo item that owns it; a snapped start gets an empty
            // one, so undoing the first step never deletes pre-existing geometry. Either way
            // PrevVertex is null, which makes undoing it end the drawing.
            if (!useSnappedVertex)
            {
                var undoItem = new DrawPolylineUndoItem(null, referenceVertex, new List<BaseGeometry>() { referenceVertex });
                undoItem.Undone += UndoItem_Undone;
                undoItem.Redone += UndoItem_Redone;
                undoItems.Add(undoItem);
                parentVM.ParentVM.UndoManager.Register(undoItem);
            }
            else
            {
                var undoItem = new DrawPolylineUndoItem(null, null, new List<BaseGeometry>());
                undoItem.Undone += UndoItem_Undone;
                undoItem.Redone += UndoItem_Redone;
                undoItems.Add(undoItem);
                parentVM.ParentVM.UndoManager.Register(undoItem);
            }

            mode = DrawPolygonMode.SecondPoint;
            parentVM.ExtrudeOperation.ExtrudeFinished += ExtrudeOperation_ExtrudeFinished;
            // Only this first extrusion is given a layer, the active layer or else the start
            // vertex's layer.
            parentVM.ExtrudeOperation.StartExtrudeVertices(parentVM.ViewportControl, new List<Vertex>() { referenceVertex }, parentVM.ParentVM.ActiveLayer ?? referenceVertex.Layer);
        }

        private void ExtrudeOperation_ExtrudeFinished(object sender, ExtrudeFinishedEventArgs args)
        {
            args.RegisterUndo = false;
            args.InvokeOperationFinished = false;
            if (args.IsCommitted)
            {
                //Grab vertex data
                List<BaseGeometry> extrudedGeometry = args.ExtrudedGeometry.ToList();
                Vertex newVertex = extrudedGeometry.FirstOrDefault(x => x is Vertex) as Vertex;

                //Check whether revertex data, i.e. whether the loop was closed
                bool endsAtPolyline = args.SnapGeometry != null && args.SnapGeometry is Vertex && args.SnapGeometry.ModelGeometry == referenceVertex.ModelGeometry;
                if (endsAtPolyline)
                {
                    //Close loop
                    Vertex vertex = args.SnapGeometry as Vertex;
                    // Finds the extruded vertex lying on the snapped one: a vertex at (1,2,3.01)
                    // against a target at (1,2,3) gives a squared distance of 0.0001, below 0.001,
                    // so it is merged; the threshold is a distance of about 0.032.
                    var index = extrudedGeometry.FindIndex(x => x is Vertex && (((Vertex)x).Position - vertex.Position).LengthSquared < 0.001);
                    if (index != -1)
                    {
                        BaseGeometry removeVertex = null;
                        newVertex = vertex;
                        removeVertex = extrudedGeometry[index];
                        extrudedGeometry.RemoveAt(index);
                        // Edges that used the merged vertex are rewired to the snapped vertex; an
                        // edge whose two ends then coincide has zero length, so it is deleted from
                        // the model and from the segment's geometry.
                        foreach (var edge in extrudedGeometry.Where(x => x is Edge && ((Edge)x).Vertices.Contains(removeVertex)).Select(x => x as Edge).ToList())
                        {
                            for (int i = 0; i < edge.Vertices.Count; i++)
                            {
                                if (edge.Vertices[i] == removeVertex)
                                {
                                    edge.Vertices[i] = vertex;
                                }
                            }
                            if (edge.Vertices[0] == edge.Vertices[1])
                            {
                                edge.RemoveFromModel();
                                extrudedGeometry.Remove(edge);
                            }
                        }
                        removeVertex.RemoveFromModel();
                    }
                }

                // Only a segment that still has geometry after merging gets an undo item and
                // advances the reference vertex; mode becomes NextPoint so a later abort keeps the
                // polyline.
                if (extrudedGeometry.Count > 0)
                {
                    //Start new segment
                    addedGeometry.AddRange(extrudedGeometry);
                    var undoItem = new DrawPolylineUndoItem(referenceVertex, newVertex, extrudedGeometry);
                    undoItems.Add(undoItem);
                    undoItem.Undone += UndoItem_Undone;
                    undoItem.Redone += UndoItem_Redone;
                    parentVM.ParentVM.UndoManager.Register(undoItem);

                    referenceVertex = newVertex;
                    mode = DrawPolygonMode.NextPoint;
                    extrudedGeometry.FirstOrDefault(x => x is Edge); //Edge to second vertex
                }

                // Snap guidance is reset to the newest vertex and to both senses of every edge at
                // the reference vertex, then extrusion restarts from the reference vertex without
                // a layer argument.
                parentVM.OverlayVM.SnapDirection.Clear();
                parentVM.OverlayVM.SnapReferencePoint = newVertex.Position.ToPoint3D();
                foreach (var edge in referenceVertex.Edges)
                {
                    Vector3D direction = edge.Direction().ToVector3D();
                    parentVM.OverlayVM.SnapDirection.Add(direction);
                    parentVM.OverlayVM.SnapDirection.Add(-direction);
                }

                parentVM.ExtrudeOperation.StartExtrudeVertices(parentVM.ViewportControl, new List<Vertex>() { referenceVertex });
            }
            else
            {
                parentVM.ExtrudeOperation.ExtrudeFinished -= ExtrudeOperation_ExtrudeFinished;

                // Nothing was committed beyond the start vertex, so every created geometry is
                // removed and the undo items are dropped; a snapped start vertex is not in
                // addedGeometry and survives.
                if (mode == DrawPolygonMode.SecondPoint) //Aborted at the first edge
                {
                    foreach (BaseGeometry geometry in addedGeometry)
                    {
                        geometry.RemoveFromModel();
                    }
                    undoItems.ForEach(x => { parentVM.ParentVM.UndoManager.UnRegister(x); });
                }
                else
                {
                    //Check for faces
                    List<BaseGeometry> faceDetectionGeometry = DetectionAlgorithms.DetectFacesFromEdges(addedGeometry.Where(x => x is Edge).Select(x => x as Edge).ToList(), parentVM.ParentVM.LastActiveLayer.Model);
                    addedGeometry.AddRange(faceDetectionGeometry);
                    // The per-segment items are swapped for one item covering all geometry, so one
                    // undo removes the whole polyline.
                    undoItems.ForEach(x => { parentVM.ParentVM.UndoManager.UnRegister(x); });

                    var undoItem = new GeometryAddUndoItem(addedGeometry, addedGeometry.First().ModelGeometry);
                    parentVM.ParentVM.UndoManager.Register(undoItem);

                    if (faceDetectionGeometry.Count > 0)
                    {
                        // When faces were found the user is asked whether to keep them;
                        // HandleDetectFace applies the choice to the model and to the final undo
                        // item.
                        CommunicationProvider.Instance.ShowMessage(Lang.GEO_KEEP_DRAWFACE, MessageType.Query, new List<CommunicationAction>()
                            {
                                new CommunicationAction(Lang.GEO_ADD, () => HandleDetectFace(faceDetectionGeometry, undoItem, true), true),
                                new CommunicationAction(Lang.GEO_REMOVE, () => HandleDetectFace(faceDetectionGeometry, undoItem, false), false)
                            });
                    }

                    // The model is notified once with everything drawn, detected faces included.
                    addedGeometry.First().ModelGeometry.OnOperationFinished(addedGeometry);
                }

                parentVM.IsOperationOngoing = false;
                mode = DrawPolygonMode.None;
            }
        }

        private void UndoItem_Redone(object sender, EventArgs e)
        {
            DrawPolylineUndoItem undoItem = (DrawPolylineUndoItem)sender;
            // The finish handler is detached before Abort so a finish raised by the abort cannot
            // reach the end-of-drawing branch; it is reattached before extrusion restarts from the
            // segment's end vertex.
            parentVM.ExtrudeOperation.ExtrudeFinished -= ExtrudeOperation_ExtrudeFinished;
            parentVM.ExtrudeOperation.Abort();
            undoItem.AddedGeometry.ForEach(x => addedGeometry.Add(x));
            referenceVertex = undoItem.NextVertex;
            parentVM.ExtrudeOperation.ExtrudeFinished += ExtrudeOperation_ExtrudeFinished;
            parentVM.ExtrudeOperation.StartExtrudeVertices(parentVM.ViewportControl, new List<Vertex>() { undoItem.NextVertex });
        }

        private void UndoItem_Undone(object sender, EventArgs e)
        {
            DrawPolylineUndoItem undoItem = (DrawPolylineUndoItem)sender;
            // Undoing a segment moves the extrusion back to its start vertex; undoing the first
            // item, whose PrevVertex is null, clears redo and ends the drawing.
            parentVM.ExtrudeOperation.ExtrudeFinished -= ExtrudeOperation_ExtrudeFinished;
            parentVM.ExtrudeOperation.Abort();
            undoItem.AddedGeometry.ForEach(x => addedGeometry.Remove(x));
            if (undoItem.PrevVertex != null)
            {
                referenceVertex = undoItem.PrevVertex;
                parentVM.ExtrudeOperation.ExtrudeFinished += ExtrudeOperation_ExtrudeFinished;
                parentVM.ExtrudeOperation.StartExtrudeVertices(parentVM.ViewportControl, new List<Vertex>() { undoItem.PrevVertex });
            }
            else
            {
                parentVM.ParentVM.UndoManager.ClearRedo();
                mode = DrawPolygonMode.None;
                parentVM.IsOperationOngoing = false;
            }
        }

        /// <summary>
        /// Runs in one batch on the affected geometry's model: keeping faces adds them to the model
        /// and to the undo item's created geometry, removing them takes them out of both.
        /// </summary>
        private void HandleDetectFace(List<BaseGeometry> affectedGeometry, GeometryAddUndoItem undoItem, bool detect)
        {
            affectedGeometry.First().ModelGeometry.StartBatchOperation();
            if (detect)
            {
                affectedGeometry.ForEach(x => { x.AddToModel(); undoItem.CreatedGeometry.Add(x); });
            }
            else
            {
                affectedGeometry.ForEach(x => { x.RemoveFromModel(); undoItem.CreatedGeometry.Remove(x); });
            }
            affectedGeometry.First().ModelGeometry.EndBatchOperation();
        }
    }

    /// <summary>
    /// One step of an unfinished polyline: the vertices before and after it and the geometry it
    /// created, with events that let DrawPolylineOperation relocate the extrusion after undo or
    /// redo.
    /// </summary>
    public class DrawPolylineUndoItem : IUndoItem
    {
        public Vertex PrevVertex { get; private set; }
        public Vertex NextVertex { get; private set; }
        public List<BaseGeometry> AddedGeometry;

        public event EventHandler Undone;
        public event EventHandler Redone;

        public DrawPolylineUndoItem(Vertex prevVertex, Vertex nextVertex, List<BaseGeometry> addedGeometry)
        {
            this.PrevVertex = prevVertex;
            this.NextVertex = nextVertex;
            this.AddedGeometry = addedGeometry;
        }

        /// <summary>
        /// Performs no work and reports Handled; the geometry already exists when the item is
        /// registered.
        /// </summary>
        public UndoExecutionResult Execute()
        {
            return UndoExecutionResult.Handled;
        }

        public void Redo()
        {
            // Geometry is restored to the model before Redone fires, so the handler can start
            // extruding from NextVertex.
            AddedGeometry.ForEach(x => x.AddToModel());
            Redone?.Invoke(this, EventArgs.Empty);
        }

        public void Undo()
        {
            // Geometry is removed before Undone fires, so the handler can drop it from
            // addedGeometry and return to PrevVertex.
            AddedGeometry.ForEach(x => x.RemoveFromModel());
            Undone?.Invoke(this, EventArgs.Empty);
        }
    }
}
