/*
 * Drives an interactive scale of the selected geometry in the 3D viewport. Start keeps only
 * editable geometry that is not tied to a static network block, records each vertex's initial
 * position and its proxies' sizes, opens a mouse-following input window and enters Transform mode.
 * Mouse moves turn the drag distance into a uniform factor that is passed to the window's view
 * model; vertices actually move in the handler for its TransformationChanged event. That handler
 * recomputes them from their initial positions along the window's local axes and resizes proxies.
 * Commit registers a ScaleUndoItem built from the recorded initial state, while Abort builds the
 * same item and calls Undo on it to restore that state.
 */
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI.Controls.MouseFollowWindow;
using SIMULTAN.UI.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace GeometryViewer.View.Viewport
{
    public class ScaleOperation : GeometryTransformOperation
    {
        /// <summary>
        /// Handle of the input window running on its own thread; it is null when no window is open,
        /// and CloseScaleInputWindow sets it back to null.
        /// </summary>
        private MouseFollowWindowHandle<ScaleInputWindow> scaleInputWindow = null;
        private ScaleInputWindowVM scaleInputWindowVM = null;
        /// <summary>
        /// Set when a left click commits, so the MouseUp that follows is marked handled once and
        /// then the flag is cleared.
        /// </summary>
        private bool isEndingClick = false;

        /// <summary>
        /// Holds the current per-axis scale and the local axes it applies along, overwritten on
        /// each TransformationChanged. They start as (1,1,1) and the world axes.
        /// </summary>
        private SimVector3D scalingFactor;
        private SimVector3D localX;
        private SimVector3D localY;
        private SimVector3D localZ;

        /// <summary>
        /// Camera-to-reference-point distance taken when the operation or the reference point was
        /// set. GetScaleFactor divides the current distance by it, so zooming changes the factor.
        /// </summary>
        private double initialCameraDistance;

        /// <summary>
        /// Holds, per vertex, the proxy sizes at start in ProxyGeometries order; vertices without
        /// proxies have no entry.
        /// </summary>
        private Dictionary<Vertex, IList<SimVector3D>> originalProxySizes;

        public ICommand ScaleCommand { get; private set; }

        #region Constructor
        public ScaleOperation(CustomViewportVM parentVM) : base(parentVM)
        {
            ScaleCommand = new SIMULTAN.UI.LCommand(x => Start(parentVM.ViewportControl));
            this.InteractionModeChanged += ScaleOperation_InteractionModeChanged;

            scalingFactor = new SimVector3D(1, 1, 1);
            localX = new SimVector3D(1, 0, 0);
            localY = new SimVector3D(0, 1, 0);
            localZ = new SimVector3D(0, 0, 1);

            initialCameraDistance = 1;
        }
        #endregion

        public void Start(HelixToolkit.Wpf.SharpDX.Viewport3DX viewport)
        {
            // Ignored while another operation is running or while this one is already in a mode,
            // so a repeated command does not restart a scale in progress.
            if (!parentVM.IsOperationOngoing && Mode == TransformInteractionModeEnum.None)
            {
                var transformVertices = GetTransformVertices();
                var geometry = transformVertices.Item1;
                var refPoint = transformVertices.Item2;

                Start(viewport, geometry, refPoint);
            }
        }

        public void Start(HelixToolkit.Wpf.SharpDX.Viewport3DX viewport, IEnumerable<BaseGeometry> geometry, SimPoint3D referencePoint)
        {
            // Offers all three scale modes when the caller names none.
            Start(viewport, geometry, referencePoint,new List<ScaleModeEnum> { ScaleModeEnum.Uniform, ScaleModeEnum.Uniform2D, ScaleModeEnum.NonUniform });
        }
        public void Start(HelixToolkit.Wpf.SharpDX.Viewport3DX viewport, IEnumerable<BaseGeometry> geometry, SimPoint3D referencePoint, List<ScaleModeEnum> availableModes)
        {
            StartOperation(true);

            // Layer check
            var filteredGeometry = geometry.Where(x => x.ModelGeometry.Model.Permissions.GeometryPermissions.HasFlag(GeometryOperationPermissions.EditGeometry));

            // Clears state left from an earlier run before filling it from the new selection.
            tfGeometries.Clear();
            tfVertices.Clear();
            vertexInitialPositions.Clear();
            parentVM.OverlayVM.SnapIgnoreGeometry.Clear();

            // With no editable geometry nothing further is set up, and Mode is not switched to
            // Transform.
            if (filteredGeometry != null && filteredGeometry.Count() > 0)
            {
                this.referencePoint = referencePoint;
                parentVM.OverlayVM.TransformReferencePoint = referencePoint.ToPoint3D();
                // Baseline for the camera-distance ratio in GetScaleFactor; that ratio stays 1
                // until the camera moves.
                initialCameraDistance = (this.referencePoint - parentVM.Camera.Position.ToSimPoint3D()).Length;
                originalProxySizes = new Dictionary<Vertex, IList<SimVector3D>>(); // Contains proxy sizes per vertex

                #region Collect transform geometry and vertices
                foreach (var geo in filteredGeometry)
                {
                    // Don't transform geometry or vertices of static connectors
                    SIMULTAN.Exchange.SimNetworkConnectors.SimNetworkGeometryModelConnector netModelConnector;
                    // Geometry tied to a static block of this model's network connector is skipped
                    // entirely, so it is neither scaled nor excluded from snapping.
                    if (geo.ModelGeometry.Model.Exchange.SimNetworkModelConnectors.TryGetValue(geo.ModelGeometry.Model, out netModelConnector)
                        && netModelConnector.IstAssociatedWithStaticBlock(geo))
                        continue;

                    tfGeometries.Add(geo);
                    // Geometry being transformed is excluded from snapping, so snapping does not
                    // target what is moving.
                    parentVM.OverlayVM.SnapIgnoreGeometry.Add(geo);

                    if (geo is Vertex v)
                    {
                        // Only Vertex entries are moved. Other geometry types are listed in
                        // tfGeometries but get no initial position.
                        tfVertices.Add(v);

                        // Collect initial vertex positions
                        vertexInitialPositions[v] = v.Position;

                        // Collect initial Proxy Size
                        if (v.ProxyGeometries.Count > 0)
                        {
                            // Sizes are appended in ProxyGeometries order, and later scaling and
                            // undo pair them with proxies by index.
                            if (!originalProxySizes.ContainsKey(v))
                                originalProxySizes[v] = new List<SimVector3D>();
                            foreach (var prox in v.ProxyGeometries)
                            {
                                originalProxySizes[v].Add(prox.Size);
                            }
                        }
                    }
                }
                #endregion

                #region Check we have any vertices to transform
                // Check if we have any vertices to transform
                // Skip entire transform otherwise
                if (tfVertices.Count == 0)
                    return;
                #endregion

                #region Collect transform models
                // Collect affected models
                tfModels = tfVertices.Select(x => x.ModelGeometry).Distinct().ToList();
                #endregion

                #region Prepare UI interaction and continue
                // Get mouse position
                Point mousePos = viewport.PointToScreen(Mouse.GetPosition(viewport));
                // With the mouse outside the viewport, the window is placed at the screen
                // projection of the reference point instead.
                if (!viewport.IsMouseOver)
                {
                    mousePos = viewport.PointToScreen(viewport.Project(referencePoint.ToPoint3D()));
                }
                Mode = TransformInteractionModeEnum.Transform;

                // Calculate DIP coordinates
                var source = PresentationSource.FromVisual(viewport);
                // Converts screen pixels to device-independent units; for example, at 150% display
                // scaling M11 is about 0.667, so pixel 300 becomes 200.
                var dip = new Point(
                    mousePos.X * source.CompositionTarget.TransformFromDevice.M11,
                    mousePos.Y * source.CompositionTarget.TransformFromDevice.M22);

                // Open ScaleInputWindow
                if (scaleInputWindow != null)
                    CloseScaleInputWindow();
                // A new view model is created on each start. Its handlers are attached here, and
                // TransformationChanged is detached again when the window closes.
                scaleInputWindowVM = new ScaleInputWindowVM(viewport, availableModes);
                scaleInputWindowVM.Dimensions.TransformationChanged += ScaleInputWindowVM_TransformChanged;
                scaleInputWindowVM.ModeChanged += ScaleInputWindowVM_ModeChanged;
                scaleInputWindow = MouseFollowWindowBase.StartInNewThread<ScaleInputWindow>(viewport, scaleInputWindowVM, dip);
                Show2DCoordinateSystem(scaleInputWindowVM.Mode == ScaleModeEnum.Uniform2D);

                // Only the first vertex's model is switched to the fast offset algorithm, even
                // when several models are involved.
                tfVertices.First().ModelGeometry.OffsetModel.Generator.Algorithm = OffsetAlgorithm.Fast;

                // Listeners receive all geometry affected by the moving vertices, not just the
                // selected items.
                NotifyTransformStarted(new GeometryTransformStartedEventArgs(GeometryModelAlgorithms.GetAllAffectedGeometries(tfVertices).ToList()));

                // Handle transformation
                if (viewport.IsMouseOver)
                {
                    // Computes a first scale right away from the current mouse position.
                    Transform(Mouse.GetPosition(viewport), viewport);
                }
                #endregion
            }
        }

        public override void Transform(Point p, HelixToolkit.Wpf.SharpDX.Viewport3DX viewport)
        {
            // Mouse moves before the operation has started are ignored.
            if (!this.isStarted)
                return;

            var ray = viewport.UnProject(new SharpDX.Vector2((float)p.X, (float)p.Y));

            // Update mouse position
            var mousePos = viewport.PointToScreen(p);
            var source = PresentationSource.FromVisual(viewport);
            var dip = new Point(
                mousePos.X * source.CompositionTarget.TransformFromDevice.M11,
                mousePos.Y * source.CompositionTarget.TransformFromDevice.M22);

            if (Mode == TransformInteractionModeEnum.Transform)
            {
                // The factor comes from the 2D distance between the mouse and the projected
                // reference point. It is applied equally to all three axes and handed to the
                // window view model, not to the vertices directly.
                Point referencePoint = parentVM.OverlayVM.TransformReferencePoint2D;
                Point transformPoint = p;
                double scale = GetScaleFactor(transformPoint, referencePoint, 5.0);
                scalingFactor.X = scale;
                scalingFactor.Y = scale;
                scalingFactor.Z = scale;

                scaleInputWindowVM.Transform(scalingFactor, this.referencePoint);

                // The gizmo radius follows the on-screen drag distance in pixels.
                parentVM.OverlayVM.ScaleGizmoRadius = (referencePoint - transformPoint).Length;
            }
            else if (Mode == TransformInteractionModeEnum.SetReferencePoint)
            {
                // In reference-point mode the mouse only drives snapping feedback; MouseUp sets
                // the actual point.
                parentVM.OverlayVM.HandleSnap(ray, p, viewport, SnapModeEnum.All);
            }

            // Keeps the input window next to the cursor in any active mode.
            if (Mode != TransformInteractionModeEnum.None)
                scaleInputWindow.Move(dip);
        }

        public override void Commit()
        {
            // Captured before the window closes and is then passed to EndOperation.
            var preExistingSnapGeometry = parentVM.OverlayVM.SnapGeometry;

            isEndingClick = false;

            CloseScaleInputWindow();

            var endop_res = EndOperation(true, preExistingSnapGeometry);
            if (endop_res.RegisterUndo)
            {
                // The initial positions are copied into a new dictionary, so the undo item keeps
                // them after the next Start clears vertexInitialPositions.
                var undoItem = new ScaleUndoItem(new Dictionary<Vertex, SimPoint3D>(vertexInitialPositions),
                    TransformRange, originalProxySizes, referencePoint, scalingFactor, localX, localY, localZ);
                parentVM.ParentVM.UndoManager.Register(undoItem);
            }

            if (endop_res.InvokeOperationFinished)
            {
                // The finished notification is raised through the first geometry's model with the
                // whole transformed list.
                tfGeometries.First().ModelGeometry.OnOperationFinished(tfGeometries);
            }

            base.Commit();
        }

        public override void Abort()
        {
            isEndingClick = false;

            CloseScaleInputWindow();

            var endop_res = EndOperation(false, null);
            if (endop_res.UndoTransform)
            {
                // Reverts the live preview by building the same undo item and calling Undo on it
                // directly, without registering it.
                var undoOperation = new ScaleUndoItem(new Dictionary<Vertex, SimPoint3D>(vertexInitialPositions),
                    TransformRange, originalProxySizes, referencePoint, scalingFactor, localX, localY, localZ);
                undoOperation.Undo();
            }

            base.Abort();
        }

        #region Input

        public override void KeyDown(KeyEventArgs args)
        {
            if (Mode != TransformInteractionModeEnum.None)
            {
                if (GeometryViewer.Model.UserSettings.CancelGesture.Matches(this, args))
                {
                    // Cancel and accept act only in Transform mode; in reference-point mode the
                    // key is still marked handled but does nothing.
                    if (Mode == TransformInteractionModeEnum.Transform)
                    {
                        Abort();
                    }

                    args.Handled = true;
                }
                else if (GeometryViewer.Model.UserSettings.AcceptGesture.Matches(this, args))
                {
                    if (Mode == TransformInteractionModeEnum.Transform)
                    {
                        Commit();
                    }

                    args.Handled = true;
                }
                else if (GeometryViewer.Model.UserSettings.SetReferencePointGesture.Matches(this, args))
                {
                    SwitchToReferencePointMode();

                    // The current factor is passed on again after the mode switch. In
                    // SetReferencePoint mode, ScaleInputWindowVM_TransformChanged puts vertices
                    // back at their initial positions instead of scaling them.
                    scaleInputWindowVM.Transform(scalingFactor, referencePoint);

                    args.Handled = true;
                }
                else
                {
                    // Any other key goes to the input window's view model.
                    scaleInputWindowVM.KeyDown(args);
                }
            }
        }
        public override void KeyUp(KeyEventArgs args)
        {
            if (this.isStarted)
            {
                // Releasing the reference-point gesture returns to Transform mode at the current
                // mouse position and drops the snap feedback.
                if (GeometryViewer.Model.UserSettings.SetReferencePointGesture.Matches(this, args))
                {
                    SwitchToTransformMode(Mouse.GetPosition(parentVM.ViewportControl), parentVM.ViewportControl);
                    parentVM.OverlayVM.CancelSnap();
                }
            }
        }

        public override void MouseDown(MouseButtonEventArgs args)
        {
            if (Mode == TransformInteractionModeEnum.Transform)
            {
                if (args.ChangedButton == MouseButton.Left)
                {
                    // The scale is committed on button press. If Mode is None by the following
                    // MouseUp, that event is swallowed because of the flag set next.
                    Commit();

                    isEndingClick = true;

                    args.Handled = true;
                }
            }
            else if (Mode == TransformInteractionModeEnum.SetReferencePoint)
            {
                args.Handled = true;
            }
        }
        public override void MouseUp(MouseButtonEventArgs args, HelixToolkit.Wpf.SharpDX.Viewport3DX viewport)
        {
            if (Mode == TransformInteractionModeEnum.SetReferencePoint)
            {
                // The new reference point is taken when the button is released.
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

        #endregion

        #region Event Handlers

        private void ScaleInputWindowVM_TransformChanged(object sender, EventArgs e)
        {
            // The sync timer stays stopped while vertices and proxies are rewritten and is
            // restarted at the end.
            SyncTimer.Stop();
            (scalingFactor, localX, localY, localZ) = scaleInputWindowVM.ScaleFactor(parentVM.Camera);

            if (tfVertices.Count > 0)
            {
                // Call start batch operation on every model involved
                tfModels.ForEach(x => x.StartBatchOperation());

                foreach (var vert in tfVertices)
                {
                    // Every position is recomputed from its recorded initial value, so changing
                    // the factor never compounds.
                    if (Mode == TransformInteractionModeEnum.SetReferencePoint)
                    {
                        vert.Position = vertexInitialPositions[vert];
                    }
                    else
                    {
                        vert.Position = ScaleInCoordSystem(vertexInitialPositions[vert], scalingFactor, referencePoint, localX, localY, localZ);
                    }
                }

                // Scale proxies
                if (TransformRange != GeometryTransformRange.NoProxy)
                {
                    foreach (var vert in tfVertices)
                    {
                        // Only vertices that had proxies at start have an entry, and the stored
                        // sizes are matched to proxies by index.
                        if (originalProxySizes.TryGetValue(vert, out var proxies))
                        {
                            for (int i = 0; i < vert.ProxyGeometries.Count; i++)
                            {
                                var prox = vert.ProxyGeometries[i];
                                var orig_size = proxies[i];

                                prox.Size = ScaledProxySize(orig_size, scalingFactor);
                            }
                        }
                    }
                }

                // Call end batch operation on every model involved
                tfModels.ForEach(x => x.EndBatchOperation());
            }

            SyncTimer.Start();
        }
        /// <summary>
        /// Returns s times the drag distance relative to half the viewport diagonal, times the
        /// current camera distance relative to the recorded one. For example, an 800×600 viewport
        /// has a 1000-pixel diagonal, so a 100-pixel drag with the camera unmoved gives 5 × 100/500
        /// × 1 = 1.0.
        /// </summary>
        public double GetScaleFactor(Point mouse2D, Point refPoint2D, double s)
        {
            var viewportWidth = parentVM.ViewportControl.ActualWidth;

            var viewportHeight = parentVM.ViewportControl.ActualHeight;

            var cameraViewportLength = Math.Sqrt(viewportWidth * viewportWidth + viewportHeight * viewportHeight);

            var dragdistanceScaleFactor = (((mouse2D) - (refPoint2D)).Length / (0.5 * cameraViewportLength));

            var cameraDistanceScaleFactor = (referencePoint - parentVM.Camera.Position.ToSimPoint3D()).Length / initialCameraDistance;

            // The lower bound keeps the factor positive when the mouse sits on the reference point
            // and the drag distance is zero.
            return Math.Max(0.001, s * dragdistanceScaleFactor * cameraDistanceScaleFactor);
        }

        /// <summary>
        /// Projects the offset from center onto each local axis, scales each component by its
        /// factor and rebuilds the point from those axes. For example, with center (1,0,0), world
        /// axes and scale (2,3,1), the point (2,1,5) has offset (1,1,5) and maps to (3,3,5).
        /// </summary>
        public static SimPoint3D ScaleInCoordSystem(SimPoint3D p, SimVector3D scale, SimPoint3D center,
           SimVector3D localX, SimVector3D localY, SimVector3D localZ)
        {
            var offset = (p - center);

            return center + (localX * SimVector3D.DotProduct(offset, localX) * scale.X +
                          localY * SimVector3D.DotProduct(offset, localY) * scale.Y +
                          localZ * SimVector3D.DotProduct(offset, localZ) * scale.Z);
        }
        /// <summary>
        /// Multiplies each size component by the matching factor, without using the local axes; for
        /// example, size (2,4,1) at scale 1.5 on every axis becomes (3,6,1.5).
        /// </summary>
        public static SimVector3D ScaledProxySize(SimVector3D origSize, SimVector3D scale)
        {
            return new SimVector3D(origSize.X * scale.X, origSize.Y * scale.Y, origSize.Z * scale.Z);
        }

        private void ScaleInputWindowVM_ModeChanged(object sender, EventArgs e)
        {
            Show2DCoordinateSystem(((ScaleInputWindowVM)sender).Mode == ScaleModeEnum.Uniform2D);
        }
        private void ScaleOperation_InteractionModeChanged(object sender, EventArgs e)
        {
            // Both gizmos are shown only in Transform mode and are hidden in every other mode.
            parentVM.OverlayVM.IsScaleGizmoEnabled = Mode == TransformInteractionModeEnum.Transform;
            parentVM.OverlayVM.IsTransformReferencePointGizmoEnabled = Mode == TransformInteractionModeEnum.Transform;
        }

        #endregion

        #region Helper

        private void CloseScaleInputWindow()
        {
            // The transformation handler is detached before closing, so the closed window's view
            // model no longer moves vertices.
            scaleInputWindowVM.Dimensions.TransformationChanged -= ScaleInputWindowVM_TransformChanged;
            scaleInputWindow.Close();
            scaleInputWindow = null;
        }

        private void Show2DCoordinateSystem(bool show)
        {
            parentVM.OverlayVM.Show2DCoordinateSystem = show;
        }

        protected void SetReferencePoint(Point point, HelixToolkit.Wpf.SharpDX.Viewport3DX viewport)
        {
            if (Mode == TransformInteractionModeEnum.SetReferencePoint)
            {
                // A snapped point is used as it is. Otherwise the click ray is intersected with a
                // plane through the current reference point, facing along the camera's look
                // direction, and a miss leaves the point unchanged.
                if (parentVM.OverlayVM.Mode == SnapModeEnum.Point)
                {
                    referencePoint = parentVM.OverlayVM.Position3D.ToSimPoint3D();
                }
                else
                {
                    var ray = viewport.UnProject(new SharpDX.Vector2((float)point.X, (float)point.Y));
                    var plane = new SharpDX.Plane(referencePoint.ToVector3(), parentVM.Camera.LookDirection.ToVector3());

                    SharpDX.Vector3 intersectResult;

                    if (plane.Intersects(ref ray, out intersectResult))
                    {
                        referencePoint = intersectResult.ToSimPoint3D();
                    }
                }

                parentVM.OverlayVM.TransformReferencePoint = referencePoint.ToPoint3D();
                // Measuring the camera distance again here resets the camera factor in
                // GetScaleFactor to 1 for the new point.
                initialCameraDistance = (referencePoint - parentVM.Camera.Position.ToSimPoint3D()).Length;
            }
        }
        #endregion
    }
}
