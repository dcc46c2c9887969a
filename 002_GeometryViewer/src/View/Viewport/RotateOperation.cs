/*
 * Rotates geometry interactively around a reference point, about the camera's view direction by
 * default. Start gathers the vertices, including grouped static network geometry when the model
 * has a network connector. It stores their initial positions and proxy rotations and opens a
 * mouse-follow input window. Transform turns cursor movement around the projected center into an
 * angle and passes it to that window. ApplyRotation runs whenever the window's dimensions raise
 * TransformationChanged and recomputes every vertex from its stored start position. Commit and
 * Abort close the window, end the operation and build a RotateUndoItem from the same stored state.
 * Key and mouse handlers switch between rotating and picking a new reference point.
 */
using GeometryViewer.Model;
using HelixToolkit.Wpf.SharpDX;
using SharpDX;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Exchange.SimNetworkConnectors;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.MouseFollowWindow;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Point = System.Windows.Point;

namespace GeometryViewer.View.Viewport
{
    /// <summary>
    /// Class handling rotation operations on geometry. The geometry rotates around the reference point,
    /// by default around the view direction of the camera.
    /// </summary>
    public class RotateOperation : GeometryTransformOperation
    {
        /// <summary>
        /// Created in Start and set back to null in CloseRotateInputWindow, so a null value means
        /// no window is open.
        /// </summary>
        private MouseFollowWindowHandle<RotateInputWindow> rotateInputWindow;
        private RotateInputWindowVM rotateInputWindowVM = null;

        /// <summary>
        /// The last applied angle and axis; Commit and Abort pass them to RotateUndoItem together
        /// with the initial positions.
        /// </summary>
        private double angleInDeg;
        private SimVector3D rotationAxis;
        /// <summary>
        /// The screen angle (in degrees) of the cursor around the reference point when the rotation started.
        /// Null until the first mouse position is known
        /// </summary>
        private double? startScreenAngle;
        /// <summary>
        /// Proxy rotations at start, indexed in parallel with each vertex's ProxyGeometries; only
        /// vertices with at least one proxy get an entry.
        /// </summary>
        private Dictionary<Vertex, IList<SimQuaternion>> originalProxyRotations;

        /// <summary>
        /// Set by a committing left click so that the matching MouseUp is consumed; MouseUp only
        /// reaches that branch once Mode is None again.
        /// </summary>
        private bool isEndingClick = false;
        /// <summary>
        /// Kept from Start so that Commit and Abort know they must call EndPartialTransform on the
        /// network connector.
        /// </summary>
        private bool isPartial = false;

        /// <summary>
        /// Command being invoked when the user wants to perform a rotate operation
        /// </summary>
        public ICommand RotateCommand { get; }

        /// <summary>
        /// Creates a new <see cref="RotateOperation"/>
        /// </summary>
        /// <param name="parentVM">The parent viewport VM</param>
        public RotateOperation(CustomViewportVM parentVM) : base(parentVM)
        {
            this.originalProxyRotations = new Dictionary<Vertex, IList<SimQuaternion>>();
            this.RotateCommand = new LCommand(x => this.Start(parentVM.ViewportControl));
        }

        /// <summary>
        /// Starts a rotation of the current selection
        /// </summary>
        /// <param name="viewport">The viewport the operation is associated with</param>
        /// <param name="rotatePartialStatic">True, if static network geometry should be rotated partially</param>
        public void Start(Viewport3DX viewport, bool rotatePartialStatic = false)
        {
            // Ignored while any viewport operation runs or while this operation is in transform or
            // reference point mode.
            if (!parentVM.IsOperationOngoing && Mode == TransformInteractionModeEnum.None)
            {
                // Item1 is the geometry to rotate and Item2 the reference point; both go unchanged
                // to the second Start overload.
                var rotatingVertices = GetTransformVertices();

                List<BaseGeometry> geos = new List<BaseGeometry>();
                foreach (var g in rotatingVertices.Item1)
                {
                    geos.Add(g);

                    // With a network connector, geometry grouped with g is rotated too: in partial
                    // mode whatever StartMoveRotatePartialOperation returns, otherwise the whole
                    // static group.
                    if (g.ModelGeometry.Model.Exchange.SimNetworkModelConnectors.TryGetValue(g.ModelGeometry.Model, out var connector))
                    {
                        if (rotatePartialStatic)
                            geos.AddRange(connector.StartMoveRotatePartialOperation(g));
                        else
                            geos.AddRange(connector.GetStaticGroupGeometries(g));
                    }
                }

                Start(viewport, geos, rotatingVertices.Item2, rotatePartialStatic);
            }
        }

        /// <summary>
        /// Starts a rotation of the given geometry around the reference point.
        /// Only geometry whose model grants the EditGeometry permission is rotated.
        /// </summary>
        /// <param name="viewport">The viewport the operation is associated with</param>
        /// <param name="geometry">The geometry to rotate</param>
        /// <param name="referencePoint">The center of the rotation</param>
        /// <param name="rotatePartialStatic">True, if static network geometry is rotated partially</param>
        public void Start(Viewport3DX viewport, IEnumerable<BaseGeometry> geometry, SimPoint3D referencePoint, bool rotatePartialStatic)
        {
            this.isPartial = rotatePartialStatic;

            // Geometry of models without the EditGeometry permission is dropped here, so it is
            // neither moved nor recorded for undo.
            var filteredGeometry = geometry.Where(x => x.ModelGeometry.Model.Permissions.GeometryPermissions.HasFlag(GeometryOperationPermissions.EditGeometry)).ToList();

            // All state of an earlier rotation is reset before collecting the new geometry.
            this.tfGeometries.Clear();
            this.tfVertices.Clear();
            this.vertexInitialPositions.Clear();
            // Replaced rather than cleared, so a dictionary handed to an earlier RotateUndoItem is
            // not emptied by this call.
            this.originalProxyRotations = new Dictionary<Vertex, IList<SimQuaternion>>();
            this.parentVM.OverlayVM.SnapIgnoreGeometry.Clear();

            foreach (var geo in filteredGeometry)
            {
                this.tfGeometries.Add(geo);
                // Rotated geometry is excluded from snapping, so the cursor cannot snap onto the
                // geometry that follows it.
                this.parentVM.OverlayVM.SnapIgnoreGeometry.Add(geo);

                // Only vertices are moved; the ContainsKey check keeps the first recorded position
                // when a vertex appears twice, for example once directly and once from a network
                // group.
                if (geo is Vertex v && !this.vertexInitialPositions.ContainsKey(v))
                {
                    this.tfVertices.Add(v);
                    this.vertexInitialPositions[v] = v.Position;

                    if (v.ProxyGeometries.Count > 0)
                        this.originalProxyRotations[v] = v.ProxyGeometries.Select(x => x.Rotation).ToList();
                }
            }

            // With no vertex left after filtering, StartOperation is never called and no window
            // opens.
            if (this.tfVertices.Count == 0)
                return;

            this.StartOperation(true);

            this.tfModels = this.tfVertices.Select(x => x.ModelGeometry).Distinct().ToList();
            this.referencePoint = referencePoint;
            this.angleInDeg = 0.0;
            this.rotationAxis = ViewAxis();
            // Null so the first usable cursor position in Transform becomes the zero angle.
            this.startScreenAngle = null;

            this.parentVM.OverlayVM.TransformReferencePoint = referencePoint.ToPoint3D();
            this.parentVM.OverlayVM.IsTransformReferencePointGizmoEnabled = true;

            // The window starts at the cursor, or at the projected reference point when the mouse
            // is outside the viewport.
            Point pos = viewport.PointToScreen(Mouse.GetPosition(viewport));
            if (!viewport.IsMouseOver)
                pos = viewport.PointToScreen(viewport.Project(referencePoint.ToPoint3D()));

            this.Mode = TransformInteractionModeEnum.Transform;

            if (this.rotateInputWindow != null)
                this.CloseRotateInputWindow();

            this.rotateInputWindowVM = new RotateInputWindowVM(viewport,
                new List<RotateModeEnum> { RotateModeEnum.ViewRotation, RotateModeEnum.FromTo, RotateModeEnum.Absolute });
            this.rotateInputWindowVM.Dimensions.TransformationChanged += this.RotateInputWindowVM_TransformChanged;
            // PointToScreen returns device pixels, so ToDip converts them before they are used as
            // the window position.
            this.rotateInputWindow = MouseFollowWindowBase.StartInNewThread<RotateInputWindow>(viewport, rotateInputWindowVM, ToDip(viewport, pos));

            // Only the model of the first vertex is switched to the Fast offset algorithm.
            this.tfVertices.First().ModelGeometry.OffsetModel.Generator.Algorithm = OffsetAlgorithm.Fast;

            this.NotifyTransformStarted(new GeometryTransformStartedEventArgs(this.tfVertices.GetAllAffectedGeometries().ToList()));

            // Applying the current position right away fixes startScreenAngle at the cursor, so
            // the rotation starts at 0 degrees.
            if (viewport.IsMouseOver)
                this.Transform(Mouse.GetPosition(viewport), viewport);
        }

        /// <summary>
        /// Rotates the geometry according to the given mouse position. The angle is the angle the cursor has turned around
        /// the reference point (on screen) since the rotation started
        /// </summary>
        /// <param name="p">The current mouse position</param>
        /// <param name="viewport">The viewport the mouse position is based in</param>
        public override void Transform(Point p, Viewport3DX viewport)
        {
            // Mouse moves before StartOperation has run are ignored.
            if (!this.isStarted)
                return;

            Ray mousePosRay = viewport.UnProject(new Vector2((float)p.X, (float)p.Y));

            if (Mode == TransformInteractionModeEnum.Transform)
            {
                Point cursor = p;
                // In FromTo mode the cursor is replaced by the projected snap position whenever
                // something is snapped.
                if (rotateInputWindowVM.Mode == RotateModeEnum.FromTo)
                {
                    //From-To rotates towards snapped points
                    parentVM.OverlayVM.HandleSnap(mousePosRay, p, viewport, SnapModeEnum.Point | SnapModeEnum.Middle | SnapModeEnum.Line);
                    if (parentVM.OverlayVM.Mode != SnapModeEnum.None)
                        cursor = viewport.Project(parentVM.OverlayVM.Position3D);
                }

                // In Absolute mode the mouse does not change the angle; only input in the window
                // does.
                if (rotateInputWindowVM.Mode != RotateModeEnum.Absolute)
                {
                    Point center = viewport.Project(this.referencePoint.ToPoint3D());
                    var offset = cursor - center;
                    // A cursor on the projected center gives no usable direction, so the previous
                    // angle is kept.
                    if (offset.Length > 1e-6)
                    {
                        // Screen y points down, the sign makes a counter clockwise cursor movement a positive rotation
                        double screenAngle = Math.Atan2(-offset.Y, offset.X) * 180.0 / Math.PI;
                        if (startScreenAngle == null)
                            startScreenAngle = screenAngle;

                        // The axis is recomputed on every move, so a camera change during the
                        // rotation changes the axis as well.
                        this.rotationAxis = ViewAxis();
                        this.angleInDeg = screenAngle - startScreenAngle.Value;
                        this.rotateInputWindowVM.Transform(this.angleInDeg, this.rotationAxis, this.referencePoint);
                    }
                }
            }
            else if (Mode == TransformInteractionModeEnum.SetReferencePoint)
            {
                parentVM.OverlayVM.HandleSnap(mousePosRay, p, viewport, SnapModeEnum.All);
            }

            // The input window follows the cursor in both transform and reference point mode.
            if (this.Mode != TransformInteractionModeEnum.None)
            {
                var pos = viewport.PointToScreen(p);
                this.rotateInputWindow.Move(ToDip(viewport, pos));
            }
        }

        /// <inheritdoc />
        public override void Commit()
        {
            // Read before EndOperation so that the snap state at the moment of commit is reported.
            BaseGeometry snapGeometry = this.parentVM.OverlayVM.SnapGeometry;
            SimNetworkGeometryModelConnector partialConnector = null;

            this.isEndingClick = false;
            this.CloseRotateInputWindow();
            this.parentVM.OverlayVM.IsTransformReferencePointGizmoEnabled = false;

            var res = this.EndOperation(true, snapGeometry);

            // Geometry that lost its model during the operation is dropped before notification and
            // partial transform handling.
            this.tfGeometries.RemoveWhere(t => t.ModelGeometry == null);

            if (this.tfGeometries.Count > 0)
            {
                // OnOperationFinished is raised only on the model of the first remaining geometry.
                if (res.InvokeOperationFinished)
                    this.tfGeometries.First().ModelGeometry.OnOperationFinished(this.tfGeometries);

                if (this.isPartial && this.tfGeometries.First().ModelGeometry.Model.Exchange.SimNetworkModelConnectors.TryGetValue(
                    this.tfGeometries.First().ModelGeometry.Model, out var connector))
                {
                    connector.EndPartialTransform(this.tfGeometries);
                    partialConnector = connector;
                }
            }

            if (res.RegisterUndo)
            {
                // The positions are copied because the next Start clears vertexInitialPositions,
                // while the proxy dictionary is replaced there instead.
                var item = new RotateUndoItem(new Dictionary<Vertex, SimPoint3D>(this.vertexInitialPositions), TransformRange,
                    this.originalProxyRotations, this.referencePoint, this.angleInDeg, this.rotationAxis, partialConnector);
                this.parentVM.ParentVM.UndoManager.Register(item);
            }

            base.Commit();
        }

        /// <inheritdoc />
        public override void Abort()
        {
            this.isEndingClick = false;
            this.CloseRotateInputWindow();
            this.parentVM.OverlayVM.IsTransformReferencePointGizmoEnabled = false;

            var res = this.EndOperation(false, null);

            SimNetworkGeometryModelConnector partialConnector = null;
            if (this.isPartial && this.tfGeometries.First().ModelGeometry.Model.Exchange.SimNetworkModelConnectors.TryGetValue(
                this.tfGeometries.First().ModelGeometry.Model, out var connector))
            {
                connector.EndPartialTransform(this.tfGeometries);
                partialConnector = connector;
            }

            // The rotation is reverted by running Undo on a temporary item built from the same
            // state, not by registering it.
            if (res.UndoTransform)
            {
                var item = new RotateUndoItem(new Dictionary<Vertex, SimPoint3D>(this.vertexInitialPositions), TransformRange,
                    this.originalProxyRotations, this.referencePoint, this.angleInDeg, this.rotationAxis, partialConnector);
                item.Undo();
            }

            base.Abort();
        }

        #region Input

        /// <inheritdoc />
        public override void KeyDown(KeyEventArgs args)
        {
            if (Mode != TransformInteractionModeEnum.None)
            {
                if (UserSettings.CancelGesture.Matches(this, args))
                {
                    // Cancel and accept only act in transform mode; in reference point mode they
                    // are just consumed.
                    if (Mode == TransformInteractionModeEnum.Transform)
                        Abort();

                    args.Handled = true;
                }
                else if (UserSettings.AcceptGesture.Matches(this, args))
                {
                    if (Mode == TransformInteractionModeEnum.Transform)
                        Commit();

                    args.Handled = true;
                }
                else if (UserSettings.SetReferencePointGesture.Matches(this, args))
                {
                    // Holding the reference point gesture switches modes; releasing it in KeyUp
                    // returns to rotating.
                    this.SwitchToReferencePointMode();
                    args.Handled = true;
                }
                else
                {
                    // Any other key goes to the input window VM.
                    this.rotateInputWindowVM.KeyDown(args);
                }
            }
        }

        /// <inheritdoc />
        public override void KeyUp(KeyEventArgs args)
        {
            if (this.isStarted && UserSettings.SetReferencePointGesture.Matches(this, args))
            {
                this.SwitchToTransformMode(Mouse.GetPosition(parentVM.ViewportControl), parentVM.ViewportControl);
            }
        }

        /// <inheritdoc />
        public override void MouseDown(MouseButtonEventArgs args)
        {
            if (Mode == TransformInteractionModeEnum.Transform)
            {
                if (args.ChangedButton == MouseButton.Left)
                {
                    this.Commit();
                    isEndingClick = true;
                    args.Handled = true;
                }
            }
            else if (Mode == TransformInteractionModeEnum.SetReferencePoint)
            {
                // Clicks in reference point mode are swallowed here; the point itself is taken on
                // MouseUp.
                args.Handled = true;
            }
        }

        /// <inheritdoc />
        public override void MouseUp(MouseButtonEventArgs args, Viewport3DX viewport)
        {
            if (Mode == TransformInteractionModeEnum.SetReferencePoint)
            {
                this.SetReferencePoint(args.GetPosition(viewport), viewport);
                args.Handled = true;
            }
            else if (Mode != TransformInteractionModeEnum.None)
            {
                args.Handled = true;
            }
            else if (isEndingClick)
            {
                args.Handled = true;
                isEndingClick = false;
            }
        }

        #endregion

        /// <summary>
        /// Rotates a point around an axis through a reference point
        /// </summary>
        /// <param name="point">The point to rotate</param>
        /// <param name="referencePoint">A point on the rotation axis</param>
        /// <param name="rotationAxis">The direction of the rotation axis</param>
        /// <param name="angleInDeg">The angle in degrees</param>
        /// <returns>The rotated point</returns>
        public static SimPoint3D RotateAround(SimPoint3D point, SimPoint3D referencePoint, SimVector3D rotationAxis, double angleInDeg)
        {
            // A squared length below 1e-12 means an axis shorter than 1e-6, which is treated as no
            // rotation.
            if (rotationAxis.LengthSquared < 1e-12)
                return point;

            SimMatrix3D rotation = SimMatrix3D.Identity;
            // RotateAt makes the rotation act about the axis through referencePoint instead of
            // through the origin.
            rotation.RotateAt(new SimQuaternion(rotationAxis, angleInDeg), referencePoint);
            return rotation.Transform(point);
        }

        /// <summary>
        /// Computes the rotation of a proxy geometry after it has been rotated around an axis
        /// </summary>
        /// <param name="originalRotation">The rotation of the proxy before the operation</param>
        /// <param name="rotationAxis">The direction of the rotation axis</param>
        /// <param name="angleInDeg">The angle in degrees</param>
        /// <returns>The new rotation of the proxy</returns>
        public static SimQuaternion ComputeProxyRotation(SimQuaternion originalRotation, SimVector3D rotationAxis, double angleInDeg)
        {
            if (rotationAxis.LengthSquared < 1e-12)
                return originalRotation;

            // Left-multiplying applies the proxy's original rotation first and the operation's
            // rotation after it.
            return new SimQuaternion(rotationAxis, angleInDeg) * originalRotation;
        }

        /// <summary>
        /// Positions are always recomputed from vertexInitialPositions, so successive values do not
        /// add up: applying 30 and then 45 degrees leaves the geometry at 45 degrees, not 75.
        /// </summary>
        private void ApplyRotation(double angle, SimVector3D axis)
        {
            this.SyncTimer.Stop();

            this.angleInDeg = angle;
            this.rotationAxis = axis;

            if (this.tfVertices.Count > 0)
            {
                // Each model gets one batch around the changes of its vertices.
                this.tfModels.ForEach(x => x.StartBatchOperation());

                foreach (var v in this.tfVertices)
                    v.Position = RotateAround(this.vertexInitialPositions[v], this.referencePoint, axis, angle);

                // With NoProxy, proxies keep their rotation while their vertices move.
                if (TransformRange != GeometryTransformRange.NoProxy)
                {
                    foreach (var proxyVertex in this.originalProxyRotations)
                    {
                        // Bounded by both counts, so a proxy list that changed length since Start
                        // cannot be indexed out of range.
                        for (int i = 0; i < proxyVertex.Key.ProxyGeometries.Count && i < proxyVertex.Value.Count; i++)
                            proxyVertex.Key.ProxyGeometries[i].Rotation = ComputeProxyRotation(proxyVertex.Value[i], axis, angle);
                    }
                }

                this.tfModels.ForEach(x => x.EndBatchOperation());
            }

            this.SyncTimer.Start();
        }

        private void RotateInputWindowVM_TransformChanged(object sender, EventArgs e)
        {
            var rotation = this.rotateInputWindowVM.GetRotation();
            this.ApplyRotation(rotation.angle, rotation.rotationAxis);
        }

        private void CloseRotateInputWindow()
        {
            if (this.rotateInputWindow != null)
            {
                this.rotateInputWindowVM.Dimensions.TransformationChanged -= this.RotateInputWindowVM_TransformChanged;
                this.rotateInputWindow.Close();
                this.rotateInputWindow = null;
            }
        }

        /// <summary>
        /// The rotation axis of view rotations: the view direction of the camera
        /// </summary>
        private SimVector3D ViewAxis()
        {
            var axis = parentVM.Camera.LookDirection.ToSimVector3D();
            axis.Normalize();
            return axis;
        }

        private static Point ToDip(Viewport3DX viewport, Point screenPosition)
        {
            // The composition target's TransformFromDevice holds the per-axis scale from device
            // pixels to DIPs; at 150% scaling M11 is 1/1.5, so 300 px becomes 200.
            var source = PresentationSource.FromVisual(viewport);
            return new Point(screenPosition.X * source.CompositionTarget.TransformFromDevice.M11,
                             screenPosition.Y * source.CompositionTarget.TransformFromDevice.M22);
        }

        /// <summary>
        /// Sets the center of the rotation to the snapped point or to the cursor position on the plane through the
        /// current center facing the camera
        /// </summary>
        private void SetReferencePoint(Point point, Viewport3DX viewport)
        {
            // A snapped position wins; otherwise the cursor ray is intersected with a plane
            // through the current center that faces the camera.
            if (parentVM.OverlayVM.Mode != SnapModeEnum.None)
            {
                this.referencePoint = parentVM.OverlayVM.Position3D.ToSimPoint3D();
            }
            else
            {
                Ray mousePosRay = viewport.UnProject(new Vector2((float)point.X, (float)point.Y));
                Plane plane = new Plane(this.referencePoint.ToVector3(), this.parentVM.Camera.LookDirection.ToVector3());
                // When the ray misses the plane, the reference point stays where it was.
                if (plane.Intersects(ref mousePosRay, out Vector3 intersect))
                    this.referencePoint = intersect.ToSimPoint3D();
            }

            // The next cursor position defines the zero angle around the new center, so the
            // rotation does not jump when the center moves.
            this.startScreenAngle = null;
            this.parentVM.OverlayVM.TransformReferencePoint = this.referencePoint.ToPoint3D();
        }
    }
}
