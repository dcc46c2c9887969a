/*
 * Runs an interactive rectangle tool in the viewport. Start fixes a draw plane and two edge
 * directions, the release of the first left click creates a degenerate four-vertex face at that
 * point, and each Transform call moves three of its corners so the rectangle spans from the first
 * corner to the cursor. A second left click commits the rectangle with an undo item, while Abort
 * removes it again. Snapping is handled through the overlay view model, and the base transform
 * operation tracks the created geometry between StartOperation and EndOperation.
 */
using GeometryViewer.Model;
using HelixToolkit.Wpf.SharpDX;
using SharpDX;
using SIMULTAN;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI;
using SIMULTAN.UI.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using Point = System.Windows.Point;

namespace GeometryViewer.View.Viewport
{
    /// <summary>
    /// Draws a rectangular face: the first click places a corner, the second click the opposite corner.
    /// The rectangle lies in the draw plane and its edges are aligned with the up direction of the camera
    /// </summary>
    public class DrawRectOperation : GeometryTransformOperation
    {
        /// <summary>
        /// Draw plane; the rectangle corners come from cursor rays meeting it, unless a snap point
        /// takes precedence.
        /// </summary>
        private Plane plane;
        /// <summary>
        /// Unit vector in the plane, equal to upDirection × normal, so the two edge directions and
        /// the normal are mutually orthogonal.
        /// </summary>
        private SimVector3D rightDirection;
        private SimVector3D upDirection;
        /// <summary>
        /// Plane position of the first click; corners[0] stays here for the whole drag.
        /// </summary>
        private SimPoint3D firstCorner;
        /// <summary>
        /// Rectangle vertices in loop order: 0 is the first corner, 1 is along right, 2 is
        /// diagonal, 3 is along up.
        /// </summary>
        private List<Vertex> corners;
        /// <summary>
        /// Vertices, edges, loop and face in creation order, so the reverse order removes
        /// containers before their parts.
        /// </summary>
        private List<BaseGeometry> addedGeometry;
        /// <summary>
        /// Set by the committing mouse press so the matching release is swallowed as well.
        /// </summary>
        private bool isEndingClick = false;

        /// <summary>
        /// Starts drawing a rectangle on the last active layer
        /// </summary>
        public ICommand StartDrawRectangleCommand { get; }

        /// <summary>
        /// Initializes a new instance of the DrawRectOperation class
        /// </summary>
        /// <param name="parentVM">The viewport view model</param>
        public DrawRectOperation(CustomViewportVM parentVM) : base(parentVM)
        {
            // The command is disabled while any viewport operation runs, and Start sets that flag
            // itself.
            this.StartDrawRectangleCommand = new LCommand(x => Start(), x => !this.parentVM.IsOperationOngoing);
        }

        private void Start()
        {
            // Guards against restarting while this tool is already waiting for a click or
            // dragging.
            if (Mode != TransformInteractionModeEnum.None || parentVM.IsOperationOngoing)
                return;

            var layer = parentVM.ParentVM.LastActiveLayer;
            if (layer == null || !layer.Model.Model.Permissions.GeometryPermissions.HasFlag(GeometryOperationPermissions.Create))
                return;

            // From here on Abort has to clear this flag again when no rectangle has been created
            // yet.
            parentVM.IsOperationOngoing = true;

            // The active layer and all its parents are made visible so the new geometry can be seen
            for (Layer visitor = layer; visitor != null; visitor = visitor.Parent)
                visitor.IsVisible = true;

            var lookDirection = parentVM.Camera.LookDirection.ToSimVector3D();
            lookDirection.Normalize();

            // The plane of the previous drawing is reused, so consecutive rectangles share one
            // plane.
            var lastPlane = parentVM.LastDrawPlane;
            if (lastPlane.HasValue)
            {
                plane = lastPlane.Value;
            }
            else
            {
                // Without selected vertices the plane passes through the point one look-direction
                // length in front of the camera.
                Point3D center = parentVM.Camera.Position + parentVM.Camera.LookDirection;
                var selectedVertices = parentVM.SelectionModel.SelectedGeometry.SelectMany(x => BaseGeometryAlgorithms.GetVertices(x)).Distinct().ToList();
                if (selectedVertices.Count > 0)
                    center = new Point3D(selectedVertices.Average(x => x.Position.X), selectedVertices.Average(x => x.Position.Y),
                        selectedVertices.Average(x => x.Position.Z));
                // The fallback plane faces the camera because its normal is the normalized look
                // direction.
                plane = new Plane(center.ToVector3(), lookDirection.ToVector3());
            }

            // Edge directions: the camera up direction projected into the plane and the direction orthogonal to it
            var normal = plane.Normal.ToSimVector3D();
            normal.Normalize();
            var up = parentVM.Camera.UpDirection.ToSimVector3D();
            // Removes the normal component of the camera up vector, e.g. up (0,1,0) with normal
            // (0,0.6,0.8) gives (0,0.64,-0.48), which normalizes to (0,0.8,-0.6).
            upDirection = up - SimVector3D.DotProduct(up, normal) * normal;
            // When the camera up vector is parallel to the normal its projection vanishes, so a
            // direction derived from the X axis is used instead.
            if (upDirection.LengthSquared < 1e-12)
                upDirection = SimVector3D.CrossProduct(normal, new SimVector3D(1, 0, 0));
            upDirection.Normalize();
            rightDirection = SimVector3D.CrossProduct(upDirection, normal);
            rightDirection.Normalize();

            // The rectangle is not created here; the left button release in MouseUp places the
            // first corner.
            Mode = TransformInteractionModeEnum.SetReferencePoint;
        }

        /// <inheritdoc />
        public override void Transform(Point p, Viewport3DX viewport)
        {
            if (Mode == TransformInteractionModeEnum.None)
                return;

            // Runs before the mode check so the snap overlay also follows the cursor while the
            // first corner is not yet placed.
            var position = PlanePosition(p, viewport);
            if (position == null || Mode != TransformInteractionModeEnum.Transform)
                return;

            //Rectangle spanned by the two corners, aligned with the edge directions
            var diagonal = position.Value - firstCorner;
            // Projects the diagonal onto both edge directions, dropping any off-plane part of a
            // snapped point: with corner (0,0,0), right (1,0,0), up (0,1,0) and cursor (3,2,0.5),
            // the corners become (3,0,0), (3,2,0) and (0,2,0).
            var right = SimVector3D.DotProduct(diagonal, rightDirection) * rightDirection;
            var up = SimVector3D.DotProduct(diagonal, upDirection) * upDirection;

            var model = corners[0].ModelGeometry;
            // The batch groups the three position changes into one model update.
            model.StartBatchOperation();
            corners[1].Position = firstCorner + right;
            corners[2].Position = firstCorner + right + up;
            corners[3].Position = firstCorner + up;
            model.EndBatchOperation();
        }

        /// <summary>
        /// Returns the snapped point or the point where the cursor ray meets the draw plane
        /// </summary>
        private SimPoint3D? PlanePosition(Point p, Viewport3DX viewport)
        {
            Ray ray = viewport.UnProject(new Vector2((float)p.X, (float)p.Y));
            parentVM.OverlayVM.HandleSnap(ray, p, viewport, SnapModeEnum.All);

            // A snapped position takes precedence over the plane intersection and can lie outside
            // the plane.
            if (parentVM.OverlayVM.Mode != SnapModeEnum.None)
                return parentVM.OverlayVM.Position3D.ToSimPoint3D();
            // A ray parallel to the plane has no intersection; callers then ignore the cursor
            // event.
            if (plane.Intersects(ref ray, out Vector3 intersection))
                return intersection.ToSimPoint3D();
            return null;
        }

        private void PlaceFirstCorner(Point p, Viewport3DX viewport)
        {
            var position = PlanePosition(p, viewport);
            if (position == null)
                return;

            firstCorner = position.Value;

            var layer = parentVM.ParentVM.LastActiveLayer;
            var model = layer.Model;
            model.StartBatchOperation();

            // All four vertices start at the first corner, so the face has zero area until the
            // first Transform.
            corners = new List<Vertex>();
            for (int i = 0; i < 4; i++)
                corners.Add(new Vertex(layer, Lang.GEO_VERTEX_DEFAULTNAME, firstCorner));
            var edges = new List<Edge>();
            for (int i = 0; i < 4; i++)
                edges.Add(new Edge(layer, Lang.GEO_EDGE_DEFAULTNAME, new Vertex[] { corners[i], corners[(i + 1) % 4] }));
            var loop = new EdgeLoop(layer, Lang.GEO_EDGELOOP_DEFAULTNAME, edges);
            var face = new Face(layer, Lang.GEO_FACE_DEFAULTNAME, loop);

            model.EndBatchOperation();

            addedGeometry = new List<BaseGeometry>();
            addedGeometry.AddRange(corners);
            addedGeometry.AddRange(edges);
            addedGeometry.Add(loop);
            addedGeometry.Add(face);

            // Hands the new geometry to the base operation's transform state before StartOperation
            // is called.
            tfGeometries.Clear();
            tfGeometries.AddRange(addedGeometry);
            tfVertices.Clear();
            tfVertices.AddRange(corners);
            tfModels = new List<GeometryModelData> { model };
            referencePoint = firstCorner;

            // The rectangle's own geometry is excluded from snapping, so the cursor cannot snap to
            // the corners it is moving.
            parentVM.OverlayVM.SnapIgnoreGeometry.Clear();
            addedGeometry.ForEach(x => parentVM.OverlayVM.SnapIgnoreGeometry.Add(x));
            parentVM.OverlayVM.SnapReferencePoint = firstCorner.ToPoint3D();
            parentVM.OverlayVM.SnapDirection.Clear();
            // Offers both senses of each edge direction, relative to the first corner, as snap
            // directions.
            parentVM.OverlayVM.SnapDirection.Add(rightDirection.ToVector3D());
            parentVM.OverlayVM.SnapDirection.Add(-rightDirection.ToVector3D());
            parentVM.OverlayVM.SnapDirection.Add(upDirection.ToVector3D());
            parentVM.OverlayVM.SnapDirection.Add(-upDirection.ToVector3D());

            StartOperation(true);
            Mode = TransformInteractionModeEnum.Transform;
            NotifyTransformStarted(new GeometryTransformStartedEventArgs(addedGeometry));
        }

        /// <inheritdoc />
        public override void Commit()
        {
            if (Mode != TransformInteractionModeEnum.Transform)
                return;

            var snapGeometry = parentVM.OverlayVM.SnapGeometry;
            // The returned flags decide whether an undo item is registered and whether the model
            // is told the operation finished.
            var res = EndOperation(true, snapGeometry);
            var model = corners[0].ModelGeometry;

            if (res.RegisterUndo)
                parentVM.ParentVM.UndoManager.Register(new GeometryAddUndoItem(addedGeometry, model));
            if (res.InvokeOperationFinished)
                model.OnOperationFinished(addedGeometry);

            base.Commit();
        }

        /// <inheritdoc />
        public override void Abort()
        {
            // While the tool is still waiting for the first corner, only the snap display and the
            // ongoing flag need resetting.
            if (Mode == TransformInteractionModeEnum.SetReferencePoint)
            {
                // No geometry was created yet
                Mode = TransformInteractionModeEnum.None;
                parentVM.OverlayVM.HideSnap();
                parentVM.IsOperationOngoing = false;
                return;
            }
            if (Mode != TransformInteractionModeEnum.Transform)
                return;

            EndOperation(false, null);

            var model = corners[0].ModelGeometry;
            model.StartBatchOperation();
            // Reverse creation order removes the face and loop before the edges and vertices they
            // reference.
            for (int i = addedGeometry.Count - 1; i >= 0; i--)
                addedGeometry[i].RemoveFromModel();
            model.EndBatchOperation();

            base.Abort();
        }

        /// <inheritdoc />
        public override void KeyDown(KeyEventArgs args)
        {
            if (Mode == TransformInteractionModeEnum.None)
                return;

            // Cancel and accept gestures mirror Abort and Commit, and are ignored when the tool is
            // idle.
            if (UserSettings.CancelGesture.Matches(this, args))
            {
                Abort();
                args.Handled = true;
            }
            else if (UserSettings.AcceptGesture.Matches(this, args))
            {
                Commit();
                args.Handled = true;
            }
        }

        /// <inheritdoc />
        public override void KeyUp(KeyEventArgs args)
        {
        }

        /// <inheritdoc />
        public override void MouseDown(MouseButtonEventArgs args)
        {
            // The second left press ends the drawing, while the first corner is placed on the
            // release in MouseUp.
            if (Mode == TransformInteractionModeEnum.Transform && args.ChangedButton == MouseButton.Left)
            {
                Commit();
                isEndingClick = true;
                args.Handled = true;
            }
            else if (Mode == TransformInteractionModeEnum.SetReferencePoint)
            {
                // The press is marked handled so nothing else processes it; the corner itself is
                // placed on release.
                args.Handled = true;
            }
        }

        /// <inheritdoc />
        public override void MouseUp(MouseButtonEventArgs args, Viewport3DX viewport)
        {
            // Releasing the left button in SetReferencePoint mode creates the rectangle and
            // switches to Transform mode.
            if (Mode == TransformInteractionModeEnum.SetReferencePoint && args.ChangedButton == MouseButton.Left)
            {
                PlaceFirstCorner(args.GetPosition(viewport), viewport);
                args.Handled = true;
            }
            else if (isEndingClick)
            {
                // Consumes the release that belongs to the committing press and resets the flag
                // for the next rectangle.
                isEndingClick = false;
                args.Handled = true;
            }
        }
    }
}
