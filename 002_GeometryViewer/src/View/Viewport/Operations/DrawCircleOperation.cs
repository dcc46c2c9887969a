/*
 * Draws a regular polygon that stands in for a circle in the 3D viewport, in two phases. Start
 * creates a temporary center vertex and hands it to the shared move operation. When that move
 * finishes, MoveOperation_MoveFinished fixes the center, which may snap onto an existing vertex,
 * builds the polygon with CreateOrUpdateFace and begins the second phase on its first vertex. In
 * that phase a mouse-following input window takes the mouse and keys, and its parameter changes
 * drive OnTransformChanged, which places the first vertex at the chosen radius while
 * UpdateGeometry rotates the rest about the plane normal. Every created vertex, edge, loop and
 * face is kept in addedGeometry, which Commit wraps in an undo item and Abort removes from the
 * model.
 */
using GeometryViewer.Model;
using GeometryViewer.View.DimensionInputWindow;
using HelixToolkit.Wpf.SharpDX;
using SharpDX;
using SharpDX.DXGI;
using SIMULTAN;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.MouseFollowWindow;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using SIMULTAN.Utils.UndoRedo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Point = System.Windows.Point;

namespace GeometryViewer.View.Viewport.Operations
{
    /// <summary>
    /// Mode runs None, then SetReferencePoint while the center is placed, then Transform while the
    /// radius and vertex count are chosen. It returns to None on commit, abort or a cancelled
    /// center move.
    /// </summary>
    public class DrawCircleOperation : GeometryTransformOperation
    {
        /// <summary>
        /// Offset from referencePoint to the cursor's point on the view plane, or to the snapped
        /// point. SetReferencePoint subtracts it so the current offset is kept when the reference
        /// is moved.
        /// </summary>
        private SimVector3D moveVector;
        private MouseFollowWindowHandle<DrawCircleInputWindow> drawCircleInputWindow;
        private DrawCircleInputWindowVM drawCircleInputWindowVM;
        private Vertex center;
        /// <summary>
        /// The polygon vertex moved by the radius input. The other vertices are placed relative to
        /// it and to center.
        /// </summary>
        private Vertex movedVertex;
        /// <summary>
        /// Total number of polygon corners, counting movedVertex; the vertices list holds one
        /// fewer.
        /// </summary>
        private int numberOfVerticies { get; set; }
        private List<Vertex> vertices;
        private Face face;
        private Plane? plane;
        /// <summary>
        /// Camera up direction captured in Start; OnTransformChanged places movedVertex along it.
        /// </summary>
        private Vector3D up;
        private bool isEndingClick;
        private List<IUndoItem> undoItems;
        /// <summary>
        /// Everything created for the current polygon, in creation order. It is the list handed to
        /// the undo item.
        /// </summary>
        private List<BaseGeometry> addedGeometry;
        public ICommand StartDrawCircleOperationCommand { get; private set; }

        public DrawCircleOperation(CustomViewportVM parentVM)
            : base(parentVM)
        {
            // The command is enabled only while the viewport has no other operation running.
            StartDrawCircleOperationCommand = new LCommand((x) => Start(),
                                                x => !this.parentVM.IsOperationOngoing);
            numberOfVerticies = 8;
        }
        private void Start()
        {
            // A second start during a running operation is ignored.
            if (Mode != TransformInteractionModeEnum.None || parentVM.IsOperationOngoing) { return; }

            // Without create permission on the active layer nothing starts.
            if (parentVM.ParentVM.LastActiveLayer.Model.Model.Permissions.GeometryPermissions.HasFlag(GeometryOperationPermissions.Create))
            {
                parentVM.IsOperationOngoing = true;

                // Makes the target layer and all its ancestors visible, so the new geometry can be
                // seen.
                for (Layer adaptiveLayer = parentVM.ParentVM.LastActiveLayer; adaptiveLayer != null; adaptiveLayer = adaptiveLayer.Parent)
                {
                    adaptiveLayer.IsVisible = true;
                }

                Mode = TransformInteractionModeEnum.SetReferencePoint;
                plane = parentVM.LastDrawPlane;

                up = parentVM.Camera.UpDirection;

                // Without a stored draw plane, a plane facing the camera is built through the
                // selection's centroid, or one unit in front of the camera when nothing is
                // selected.
                if (plane == null)
                {
                    Point3D centerRef = parentVM.Camera.Position + parentVM.Camera.LookDirection;

                    var selectedVertices = parentVM.SelectionModel.SelectedGeometry
                                                        .SelectMany(x => BaseGeometryAlgorithms.GetVertices(x))
                                                        .Distinct()
                                                        .ToList();

                    if (selectedVertices.Count > 0)
                    {
                        // Distinct() keeps a vertex shared by several selected items from
                        // weighting the average more than once.
                        centerRef = selectedVertices.Average(x => x.Position).ToPoint3D();
                    }

                    plane = new Plane(centerRef.ToVector3(), parentVM.Camera.LookDirection.ToVector3());
                }
                // The camera's view axis meets the plane at the point shown at the screen centre,
                // and the center vertex starts there.
                Ray ray = new Ray(parentVM.Camera.Position.ToVector3(), parentVM.Camera.LookDirection.ToVector3());
                plane.Value.Intersects(ref ray, out Vector3 intersection);
                center = new Vertex(parentVM.ParentVM.LastActiveLayer, Lang.GEO_VERTEX_DEFAULTNAME, intersection.ToSimPoint3D());
                movedVertex = null;

                vertices = new List<Vertex>();
                undoItems = new List<IUndoItem>();
                addedGeometry = new List<BaseGeometry>();

                // Subscribed before Start so the shared move operation reports back to this class
                // when the user places the center.
                parentVM.MoveOperation.TransformFinished += MoveOperation_MoveFinished;
                parentVM.MoveOperation.Start(parentVM.ViewportControl, new List<BaseGeometry>() { center }, center.Position, new List<PositionModeEnum>() { PositionModeEnum.Absolute });
            }
        }

        private void MoveOperation_MoveFinished(object sender, GeometryTransformFinishedEventArgs args)
        {
            // The move was only used to pick a position, so the move operation must not undo it,
            // register its own undo step or fire the finished notification.
            args.UndoTransform = false;
            args.RegisterUndo = false;
            args.InvokeOperationFinished = false;

            // Unsubscribed at once, so later uses of the shared move operation do not re-enter
            // this handler.
            parentVM.MoveOperation.TransformFinished -= MoveOperation_MoveFinished;
            // A cancelled placement removes the temporary vertices and ends the operation without
            // building anything.
            if (!args.IsCommitted)
            {
                this.center.RemoveFromModel();
                this.movedVertex?.RemoveFromModel();
                this.Mode = TransformInteractionModeEnum.None;
                parentVM.IsOperationOngoing = false;
                return;
            }

            // The temporary center leaves the model but the object is still read for its position.
            // Because the removal happens before the reassignment below, a snapped-onto existing
            // vertex is never removed.
            this.center.RemoveFromModel();

            // Snapping onto a vertex of the same model reuses it as center, and its edge
            // directions in both senses become snap guides for the radius.
            if (args.SnapGeometry is Vertex c && c.ModelGeometry == center.ModelGeometry)
            {
                center = c;
                addedGeometry.Remove(center);

                parentVM.OverlayVM.SnapReferencePoint = c.Position.ToPoint3D();
                parentVM.OverlayVM.SnapDirection.Clear();
                parentVM.OverlayVM.SnapDirection.AddRange(c.Edges.Select(x => EdgeAlgorithms.Direction(x).ToVector3D()));
                parentVM.OverlayVM.SnapDirection.AddRange(c.Edges.Select(x => -EdgeAlgorithms.Direction(x).ToVector3D()));
            }

            Ray ray = new Ray(parentVM.Camera.Position.ToVector3(), parentVM.Camera.LookDirection.ToVector3());
            plane.Value.Intersects(ref ray, out Vector3 intersection);
            // movedVertex starts on the center; OnTransformChanged later moves it out to the
            // radius.
            movedVertex = new Vertex(parentVM.ParentVM.LastActiveLayer, Lang.GEO_VERTEX_DEFAULTNAME, center.Position);
            this.referencePoint = center.Position;

            // Runs before movedVertex enters addedGeometry. A later rebuild keeps movedVertex by
            // its Id and removes everything else.
            CreateOrUpdateFace();

            addedGeometry.Add(movedVertex);

            this.Mode = TransformInteractionModeEnum.Transform;
            Show2DCoordinateSystem(true);

            StartMove(movedVertex);
        }
        /// <summary>
        /// Sets movedVertex as the only transformed vertex and opens the input window at the
        /// cursor, or at the projected reference point when the mouse is outside the viewport.
        /// </summary>
        public void StartMove(Vertex geometry)
        {
            StartOperation(true);

            Viewport3DX viewport = parentVM.ViewportControl;

            tfGeometries.Clear();
            tfVertices.Clear();
            vertexInitialPositions.Clear();
            // The polygon's own parts are ignored by snapping, so the cursor cannot snap onto the
            // shape being drawn.
            parentVM.OverlayVM.SnapIgnoreGeometry.Clear();

            if (geometry != null)
            {
                tfGeometries.Add(geometry);
                tfVertices.Add(geometry);

                foreach (var g in this.addedGeometry)
                {
                    parentVM.OverlayVM.SnapIgnoreGeometry.Add(g);
                }

                vertexInitialPositions[geometry] = geometry.Position;
                tfModels = tfVertices.Select(x => x.ModelGeometry).Distinct().ToList();
                Point point = viewport.PointToScreen(Mouse.GetPosition(viewport));

                if (!viewport.IsMouseOver)
                {
                    point = viewport.PointToScreen(viewport.Project(referencePoint.ToPoint3D()));
                }

                Mode = TransformInteractionModeEnum.Transform;

                var source = PresentationSource.FromVisual(viewport);
                // Screen pixels are scaled to device-independent units, the coordinates the window
                // position is given in.
                var activeWindowPosition = new Point(point.X * source.CompositionTarget.TransformFromDevice.M11,
                                                    point.Y * source.CompositionTarget.TransformFromDevice.M22);

                // Only one input window may exist, so a leftover one is closed together with its
                // event subscription.
                if (drawCircleInputWindow != null)
                {
                    CloseCircleInputWindow();
                }

                // The window starts with the current vertex count. Its parameter changes reach the
                // geometry only through Parameters_TransformationChanged.
                drawCircleInputWindowVM = new DrawCircleInputWindowVM(viewport, numberOfVerticies);
                drawCircleInputWindowVM.Parameters.TransformationChanged += Parameters_TransformationChanged;
                this.drawCircleInputWindow = MouseFollowWindowBase.StartInNewThread<DrawCircleInputWindow>(viewport, drawCircleInputWindowVM, activeWindowPosition);


                // Sets the offset generator of the edited model to the linear algorithm while this
                // transform runs.
                this.tfVertices.First().ModelGeometry.OffsetModel.Generator.Algorithm = OffsetAlgorithm.Linear;

                NotifyTransformStarted(new GeometryTransformStartedEventArgs(this.tfVertices.GetAllAffectedGeometries().ToList()));

                // An immediate Transform syncs the window and parameters with the current cursor
                // instead of waiting for the first mouse move.
                if (viewport.IsMouseOver)
                {
                    Transform(Mouse.GetPosition(viewport), viewport);
                }
            }
        }

        /// <summary>
        /// Needs both drawCircleInputWindowVM and drawCircleInputWindow to be set. It unsubscribes
        /// first so a closing window cannot trigger more updates.
        /// </summary>
        private void CloseCircleInputWindow()
        {
            drawCircleInputWindowVM.Parameters.TransformationChanged -= Parameters_TransformationChanged;
            this.drawCircleInputWindow.Close();
            this.drawCircleInputWindow = null;
        }
        /// <summary>
        /// Radius is the distance from center to movedVertex, and each other vertex is the
        /// center-to-movedVertex direction turned in steps of 360/n degrees about the plane normal.
        /// With n = 8 the step is 45°, so the seven list entries sit at 45°, 90°, … 315° from
        /// movedVertex.
        /// </summary>
        private void UpdateGeometry()
        {
            double unitAngle = 360.0 / numberOfVerticies;

            double scale = (movedVertex.Position - center.Position).Length;
            SimVector3D axis = movedVertex.Position - center.Position;

            // When movedVertex lies on the center, the axis has zero length and cannot be
            // normalized, so the vertices are left where they are.
            if (movedVertex.Position.Equals(center.Position))
            {
                return;
            }

            axis.Normalize();

            if (plane.HasValue)
            {
                Vector3 normal = plane.Value.Normal;
                // The rotation formula needs a unit axis.
                if (!normal.IsNormalized)
                {
                    normal.Normalize();
                }
                Vector3D n = new Vector3D(normal.X, normal.Y, normal.Z);

                for (int index = 0; index < vertices.Count; index++)
                {
                    // The matrix holds only one step angle, and axis is overwritten each pass, so
                    // entry index ends up (index + 1) steps from movedVertex.
                    axis = CreateRotationMatrix(unitAngle, index + 1, n).Transform(axis.ToPoint3D()).ToSimVector3D();
                    vertices[index].Position = new SimPoint3D(
                            center.Position.X + scale * axis.X,
                            center.Position.Y + scale * axis.Y,
                            center.Position.Z + scale * axis.Z);
                }
            }
        }

        /// <summary>
        /// Builds a fresh closed loop movedVertex → v0 → … → v(n-2) → movedVertex with n edges,
        /// then an edge loop and a forward-oriented face on the active layer. For n = 8 that is 7
        /// new vertices and 8 edges.
        /// </summary>
        private void CreateOrUpdateFace()
        {
            if (face != null)
            {
                // Rebuilding after a vertex-count change removes every earlier part except
                // movedVertex from the model and from addedGeometry.
                for (int i = addedGeometry.Count - 1; i >= 0; i--)
                {
                    if (addedGeometry[i].Id != movedVertex.Id)
                    {
                        addedGeometry[i].RemoveFromModel();
                        addedGeometry.RemoveAt(i);
                    }
                }

                for (int i = vertices.Count - 1; i >= 0; i--)
                {
                    vertices.RemoveAt(i);
                }

                face = null;
            }

            List<Edge> edges = new List<Edge>();

            // New vertices start on the center; UpdateGeometry spreads them afterwards.
            for (int i = 0; i < numberOfVerticies - 1; i++)
            {
                Vertex v = new Vertex(parentVM.ParentVM.LastActiveLayer, Lang.GEO_VERTEX_DEFAULTNAME, center.Position);

                addedGeometry.Add(v);
                vertices.Add(v);
                if (i == 0)
                {
                    // The first edge joins movedVertex to the first new vertex, and later edges
                    // chain each new vertex to the one before it.
                    Edge e = new Edge(parentVM.ParentVM.LastActiveLayer, Lang.GEO_EDGELOOP_DEFAULTNAME, new List<Vertex>() { movedVertex, v });

                    edges.Add(e);
                    addedGeometry.Add(e);
                }
                else
                {
                    Edge e = new Edge(parentVM.ParentVM.LastActiveLayer, Lang.GEO_EDGELOOP_DEFAULTNAME, new List<Vertex>() { vertices[i - 1], v });

                    edges.Add(e);
                    addedGeometry.Add(e);
                }

            }
            // The closing edge reads the last list entry, so numberOfVerticies has to be at least
            // 2.
            Edge edge = new Edge(parentVM.ParentVM.LastActiveLayer, Lang.GEO_EDGELOOP_DEFAULTNAME, new List<Vertex>() { vertices[vertices.Count - 1], movedVertex });
            edges.Add(edge);
            addedGeometry.Add(edge);

            EdgeLoop el = new EdgeLoop(parentVM.ParentVM.LastActiveLayer, Lang.GEO_EDGELOOP_DEFAULTNAME, edges);
            addedGeometry.Add(el);

            Face newFace = new Face(parentVM.ParentVM.LastActiveLayer, Lang.GEO_FACE_DEFAULTNAME, el, GeometricOrientation.Forward, null);
            addedGeometry.Add(newFace);
            face = newFace;
        }
        /// <summary>
        /// Axis-angle rotation matrix for a unit axis (Rodrigues' formula). Only unitAngle and
        /// normal enter it; index is not read.
        /// </summary>
        private Matrix3D CreateRotationMatrix(double unitAngle, int index, Vector3D normal)
        {
            double radAngle = (unitAngle) * Math.PI / 180;
            double cosA = Math.Cos(radAngle);
            double sinA = Math.Sin(radAngle);

            double x = normal.X;
            double y = normal.Y;
            double z = normal.Z;

            Matrix3D rotationMat3D = new Matrix3D()
            {
                M11 = cosA + (1 - cosA) * x * x,
                M12 = (1 - cosA) * x * y - sinA * z,
                M13 = (1 - cosA) * x * z + sinA * y,
                M21 = (1 - cosA) * x * y + sinA * z,
                M22 = cosA + (1 - cosA) * y * y,
                M23 = (1 - cosA) * y * z - sinA * x,
                M31 = (1 - cosA) * x * z - sinA * y,
                M32 = (1 - cosA) * y * z + sinA * x,
                M33 = cosA + (1 - cosA) * z * z,
            };

            return rotationMat3D;
        }

        /// <summary>
        /// Resets the mode and, like MoveOperation_MoveFinished, keeps the shared move operation
        /// from undoing, registering or announcing its transform. It then unsubscribes itself.
        /// </summary>
        private void MoveOperation_TransformFinished(object sender, GeometryTransformFinishedEventArgs args)
        {
            this.Mode = TransformInteractionModeEnum.None;

            args.UndoTransform = false;
            args.RegisterUndo = false;
            args.InvokeOperationFinished = false;
            parentVM.MoveOperation.TransformFinished -= MoveOperation_TransformFinished;
        }

        /// <summary>
        /// Subscribes MoveOperation_TransformFinished to the next finish of the shared move
        /// operation.
        /// </summary>
        private void UndoItem_Redone(object sender, EventArgs e)
        {
            DrawCircleUndoItem undoItem = (DrawCircleUndoItem)sender;
            parentVM.MoveOperation.TransformFinished += MoveOperation_TransformFinished;
        }

        private void UndoItem_Undone(object sender, EventArgs e)
        {
            DrawCircleUndoItem undoItem = (DrawCircleUndoItem)sender;
            this.Mode = TransformInteractionModeEnum.None;
        }
        /// <summary>
        /// Mouse movement does not move geometry directly. It computes an offset from the reference
        /// point and passes it to the input window's view model along with the camera view matrix.
        /// </summary>
        public override void Transform(Point p, Viewport3DX viewport)
        {
            Ray hitRay = viewport.UnProject(new SharpDX.Vector2((float)p.X, (float)p.Y));

            Point activeWindowPosition = viewport.PointToScreen(p);

            var source = PresentationSource.FromVisual(viewport);
            var activeWindowPositionDip = new Point(activeWindowPosition.X * source.CompositionTarget.TransformFromDevice.M11,
                                                activeWindowPosition.Y * source.CompositionTarget.TransformFromDevice.M22);

            if (Mode == TransformInteractionModeEnum.Transform)
            {
                parentVM.OverlayVM.HandleSnap(hitRay, p, viewport, SnapModeEnum.All);
                // With no snap, the cursor ray meets a plane through the reference point facing
                // the camera direction. A ray parallel to that plane gives no intersection and no
                // update.
                if (parentVM.OverlayVM.Mode == SnapModeEnum.None)
                {
                    Plane plane = new Plane(referencePoint.ToVector3(), parentVM.Camera.LookDirection.ToVector3());

                    if (plane.Intersects(ref hitRay, out Vector3 newLocation))
                    {
                        moveVector = newLocation.ToSimVector3D() - referencePoint.ToSimVector3D();

                        drawCircleInputWindowVM.Transform(moveVector, referencePoint, viewport.Camera.GetViewMatrix3D().ToSimMatrix3D());
                    }
                }
                else
                {
                    // With a snap, the snapped 3D position gives the offset directly.
                    moveVector = parentVM.OverlayVM.Position3D.ToSimPoint3D() - referencePoint;
                    drawCircleInputWindowVM.Transform(moveVector, referencePoint, viewport.Camera.GetViewMatrix3D().ToSimMatrix3D());
                }
            }
            else if (Mode == TransformInteractionModeEnum.SetReferencePoint)
            {
                // While the reference point is chosen, only the snap overlay follows the cursor.
                parentVM.OverlayVM.HandleSnap(hitRay, p, viewport, SnapModeEnum.All);
            }

            // The input window follows the cursor only in the radius phase.
            if (Mode == TransformInteractionModeEnum.Transform)
            {
                this.drawCircleInputWindow.Move(activeWindowPositionDip);
            }
        }

        /// <summary>
        /// Places movedVertex at center + unit(up) × radius. For example, center (0,0,0), up
        /// (0,0,2) and radius 3 give (0,0,3), so the first corner points toward the camera's up at
        /// start.
        /// </summary>
        private void OnTransformChanged(double radius, int newNumberOfVertices)
        {
            // The sync timer is stopped during the edit and restarted afterwards, so it does not
            // run on a half-updated polygon.
            this.SyncTimer.Stop();

            var movePosition = this.up;
            movePosition.Normalize();

            SimPoint3D newPoint = new SimPoint3D(center.Position.X + movePosition.X * radius,
                                                center.Position.Y + movePosition.Y * radius,
                                                center.Position.Z + movePosition.Z * radius);

            // Batch operations on every affected model group the vertex moves and any rebuild into
            // one update.
            if (this.tfVertices.Count > 0)
            {
                this.tfModels.ForEach(x => x.StartBatchOperation());

                foreach (var vertex in this.tfVertices)
                {
                    vertex.Position = newPoint;
                }

                // The face is rebuilt only when the count actually changes; a radius-only change
                // just repositions the vertices.
                if(this.numberOfVerticies != newNumberOfVertices)
                {
                    this.numberOfVerticies = newNumberOfVertices;
                    this.CreateOrUpdateFace();
                }

                this.UpdateGeometry();

                this.tfModels.ForEach(x => x.EndBatchOperation());
            }

            this.SyncTimer.Start();
        }
        /// <summary>
        /// Reads radius and vertex count from the window's view model and applies them together.
        /// </summary>
        private void Parameters_TransformationChanged(object sender, EventArgs e)
        {
            var (radius, numberOfVerticies) = this.drawCircleInputWindowVM.GetValues();
            this.OnTransformChanged(radius, numberOfVerticies);
        }
        private void Show2DCoordinateSystem(bool show)
        {
            parentVM.OverlayVM.Show2DCoordinateSystem = show;
        }
        /// <summary>
        /// The snap geometry is read before the window closes and the operation ends.
        /// </summary>
        public override void Commit()
        {
            BaseGeometry snapGeometry = parentVM.OverlayVM.SnapGeometry;

            this.isEndingClick = false;

            CloseCircleInputWindow();
            GeometryTransformFinishedEventArgs args = EndOperation(true, snapGeometry);
            // Geometries that no longer belong to a model are dropped before the finished
            // notification.
            tfGeometries.RemoveWhere(t => t.ModelGeometry == null);
            if (args.InvokeOperationFinished && tfGeometries.Count > 0)
            {
                tfGeometries.First().ModelGeometry.OnOperationFinished(tfGeometries);
            }

            // The undo item keeps the addedGeometry list itself, so undo removes every part of the
            // polygon. Start creates a new list for the next polygon.
            if (args.RegisterUndo)
            {
                DrawCircleUndoItem undoItem = new DrawCircleUndoItem(addedGeometry);
                parentVM.ParentVM.UndoManager.Register(undoItem);
            }

            face = null;
            parentVM.IsOperationOngoing = false;
            base.Commit();
        }

        /// <summary>
        /// Ends without committing and, when undo would be registered, removes every added part at
        /// once through a throwaway undo item.
        /// </summary>
        public override void Abort()
        {
            this.isEndingClick = false;
            CloseCircleInputWindow();
            GeometryTransformFinishedEventArgs args = EndOperation(false, null);
            if (args.RegisterUndo)
            {
                var x = new DrawCircleUndoItem(addedGeometry);
                x.Undo();
            }

            face = null;

            base.Abort();
        }
        /// <summary>
        /// Keys act only while an operation runs. Keys that match no gesture go to the input
        /// window's view model.
        /// </summary>
        public override void KeyDown(KeyEventArgs args)
        {
            if (Mode != TransformInteractionModeEnum.None)
            {
                if (UserSettings.CancelGesture.Matches(this, args))
                {
                    if (Mode != TransformInteractionModeEnum.None)
                    {
                        Abort();
                    }
                    args.Handled = true;
                }
                else if (UserSettings.AcceptGesture.Matches(this, args))
                {
                    // Accept commits only in the radius phase. During center placement the key is
                    // consumed but does nothing.
                    if (Mode == TransformInteractionModeEnum.Transform)
                    {
                        Commit();
                    }
                    args.Handled = true;
                }
                else if (UserSettings.SetReferencePointGesture.Matches(this, args))
                {
                    // The reference point can be moved while the gesture key is held; KeyUp
                    // returns to Transform.
                    SwitchToReferencePointMode();
                    args.Handled = true;
                }
                else
                {
                    drawCircleInputWindowVM.KeyDown(args);
                }
            }
        }
        public override void KeyUp(KeyEventArgs args)
        {
            if (UserSettings.SetReferencePointGesture.Matches(this, args))
            {
                SwitchToTransformMode(Mouse.GetPosition(parentVM.ViewportControl), parentVM.ViewportControl);
            }
        }
        /// <summary>
        /// A left click in the radius phase commits. isEndingClick marks the coming mouse-up so it
        /// is consumed rather than passed on.
        /// </summary>
        public override void MouseDown(MouseButtonEventArgs args)
        {
            if (Mode == TransformInteractionModeEnum.Transform)
            {
                if (args.ChangedButton == MouseButton.Left)
                {
                    Commit();
                    this.isEndingClick = true;
                    args.Handled = true;
                }
            }
            else if (Mode == TransformInteractionModeEnum.SetReferencePoint)
            {
                args.Handled = true;
            }
        }
        /// <summary>
        /// The mouse-up of a committing click arrives after Commit, when Mode is None. It is
        /// swallowed once and the flag is cleared.
        /// </summary>
        public override void MouseUp(MouseButtonEventArgs args, Viewport3DX viewport)
        {
            if (Mode == TransformInteractionModeEnum.SetReferencePoint)
            {
                SetReferencePoint(args.GetPosition(viewport), viewport);
                args.Handled = true;
            }
            else if (Mode != TransformInteractionModeEnum.None)
            {
                args.Handled = true;
            }
            else
            {
                if (isEndingClick)
                {
                    args.Handled = true;
                    isEndingClick = false;
                }
            }
        }
        /// <summary>
        /// The new reference point is the picked point minus moveVector, so the current offset is
        /// kept. A snap at (5,0,0) with moveVector (2,0,0) gives (3,0,0).
        /// </summary>
        protected void SetReferencePoint(Point point, Viewport3DX viewport)
        {
            if (Mode == TransformInteractionModeEnum.SetReferencePoint)
            {
                if (parentVM.OverlayVM.Mode == SnapModeEnum.Point)
                {
                    referencePoint = parentVM.OverlayVM.Position3D.ToSimPoint3D();
                    referencePoint -= moveVector;
                }
                else
                {
                    // Without a point snap, the click ray is intersected with a camera-facing
                    // plane through the current reference point; no intersection leaves it
                    // unchanged.
                    Ray ray = viewport.UnProject(new SharpDX.Vector2((float)point.X, (float)point.Y));

                    Plane plane = new Plane(this.referencePoint.ToVector3(), parentVM.Camera.LookDirection.ToVector3());
                    if (plane.Intersects(ref ray, out Vector3 newLoc))
                    {
                        referencePoint = newLoc.ToSimPoint3D() - moveVector;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Undo entry for one drawn polygon. It holds the same geometry list that the operation filled.
    /// </summary>
    class DrawCircleUndoItem : IUndoItem
    {
        public List<BaseGeometry> AddedGeometry;

        public DrawCircleUndoItem(List<BaseGeometry> addedGeometry)
        {
            AddedGeometry = addedGeometry;
        }

        /// <summary>
        /// Reports Handled without changing the model, since the geometry is already in the model
        /// when the item is registered.
        /// </summary>
        public UndoExecutionResult Execute()
        {
            return UndoExecutionResult.Handled;
        }

        /// <summary>
        /// Adds every stored part back to its model.
        /// </summary>
        public void Redo()
        {
            AddedGeometry.ForEach(x => { x.AddToModel(); });
        }

        /// <summary>
        /// Removes every stored part from its model.
        /// </summary>
        public void Undo()
        {
            AddedGeometry.ForEach(x => { x.RemoveFromModel(); });
        }
    }
}
