/*
 * Moves selected geometry through an interactive drag in a 3D viewport, with typed input,
 * snapping, and undo. A Start overload gathers the geometry to move. It adds any SimNetwork
 * connector geometry and keeps only items whose model allows geometry editing. It records each
 * vertex's start position and opens a position input window that follows the mouse. Transform
 * turns the cursor into moveVector, either from a snap target or from the camera-facing plane
 * through the reference point, and hands it to the window VM. Vertices are repositioned in
 * OnTransformChanged when the VM's dimensions raise TransformationChanged. Commit registers a
 * MoveUndoItem built from the recorded start positions, while Abort runs that item's Undo
 * directly.
 */
using GeometryViewer.Model;
using HelixToolkit.Wpf.SharpDX;
using HelixToolkit.Wpf.SharpDX.Model.Scene;
using SharpDX;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Exchange.SimNetworkConnectors;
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
using D3d11 = SharpDX.Direct3D11;
using Transform = System.Windows.Media.Transform;
using Point = System.Windows.Point;

namespace GeometryViewer.View.Viewport
{
    /// <summary>
    /// Class handling translation operations on geometry.
    /// </summary>
    public class MoveOperation : GeometryTransformOperation
    {
        /// <summary>
        /// Offset from the reference point to the snapped or plane-intersected cursor point. Commit
        /// and Abort store it in undo items, and SetReferencePoint subtracts it so the reference
        /// stays tied to the unmoved geometry.
        /// </summary>
        private SimVector3D moveVector;

        /// <summary>
        /// Handle to a window started on its own thread. It is null when no window is open;
        /// ClosePositionInputWindow resets it.
        /// </summary>
        private MouseFollowWindowHandle<PositionInputWindow> positionInputWindow;
        /// <summary>
        /// Replaced on every Start but not cleared on close, so KeyDown and HasKeyboardInput read
        /// the most recent VM.
        /// </summary>
        private PositionInputWindowVM positionInputWindowVM = null;

        /// <summary>
        /// Set after a left click commits, so that the matching mouse-up is swallowed once and does
        /// not reach other handlers.
        /// </summary>
        private bool isEndingClick = false;

        /// <summary>
        /// Remembers movePartialStatic so that Commit and Abort know to call EndPartialTransform on
        /// the SimNetwork connector.
        /// </summary>
        private bool isPartial = false;

        /// <summary>
        /// Command being invoked when the user wants to perform a move operation
        /// </summary>
        public ICommand MoveCommand { get; }

        /// <summary>
        /// True only in Transform mode with at least one dimension item holding typed input; other
        /// modes return false without touching the VM.
        /// </summary>
        public bool HasKeyboardInput
        {
            get
            {
                if (Mode != TransformInteractionModeEnum.Transform)
                    return false;

                return positionInputWindowVM.Dimensions.Items.Any(x => x.HasInput);
            }
        }

        /// <summary>
        /// Creates a new <see cref="MoveOperation"/> 
        /// </summary>
        /// <param name="parentVM">The parent viewport VM</param>
        public MoveOperation(CustomViewportVM parentVM) : base(parentVM)
        {
            this.positionInputWindowVM = null;
            // The command parameter is ignored; the move always starts from the current selection
            // on the parent's viewport control.
            this.MoveCommand = new LCommand(x =>
            {
                this.Start(parentVM.ViewportControl);
            });
        }

        /// <summary>
        /// Starts a transform operation using the current parent selection
        /// </summary>
        /// <param name="viewport">The viewport the operation is associated with</param>
        /// <param name="movePartialStatic">True, if static geometry should be moved partially</param>
        public void Start(Viewport3DX viewport, bool movePartialStatic = false)
        {
            // Prevents starting while another operation runs or while this one is already in
            // reference-point or transform mode.
            if (!parentVM.IsOperationOngoing && Mode == TransformInteractionModeEnum.None)
            {
                this.isPartial = movePartialStatic;

                // Item1 is the geometry to move and Item2 the reference point, as passed on to the
                // next overload.
                var movingVertices = GetTransformVertices();
                Start(viewport, movingVertices.Item1, movingVertices.Item2, movePartialStatic);
            }
        }

        /// <summary>
        /// Expands each geometry with connector geometry of its model. Partial mode takes what
        /// StartMoveRotatePartialOperation returns; otherwise the whole static group is added.
        /// </summary>
        public void Start(Viewport3DX viewport, IEnumerable<BaseGeometry> movingGeometry, SimPoint3D referencePoint, bool movePartialStatic = false)
        {
            this.isPartial = movePartialStatic;

            List<BaseGeometry> geos = new List<BaseGeometry>();
            foreach (var g in movingGeometry)
            {
                geos.Add(g);

                if (g.ModelGeometry.Model.Exchange.SimNetworkModelConnectors.TryGetValue(g.ModelGeometry.Model, out var connector))
                {
                    if (movePartialStatic)
                        geos.AddRange(connector.StartMoveRotatePartialOperation(g));
                    else
                        geos.AddRange(connector.GetStaticGroupGeometries(g));
                }
            }

            // Offers all three position modes, with Relative2D listed first.
            this.Start(viewport, geos, referencePoint, new List<PositionModeEnum>() { PositionModeEnum.Relative2D, PositionModeEnum.Relative, PositionModeEnum.Absolute });
        }

        public void Start(Viewport3DX viewport, IEnumerable<BaseGeometry> movingGeometry, SimPoint3D referencePoint, List<PositionModeEnum> availableModes)
        {
            this.StartOperation(false);

            // Deferred query: it is re-evaluated by Count() and again by the foreach, filtering
            // out geometry whose model lacks EditGeometry permission.
            var tfElements = movingGeometry.Where(x => x.ModelGeometry.Model.Permissions.GeometryPermissions.HasFlag(GeometryOperationPermissions.EditGeometry));

            // Clears state left by the previous operation so old vertices and start positions are
            // not moved again.
            this.tfGeometries.Clear();
            this.tfVertices.Clear();

            this.vertexInitialPositions.Clear();

            // Moved geometry is added here below so that snapping skips the geometry being
            // dragged.
            this.parentVM.OverlayVM.SnapIgnoreGeometry.Clear();

            //We scale geometry if atleast one vertex in a geometry should be transformed                
            if (tfElements != null && tfElements.Count() > 0)
            {
                // The reference point is only replaced when there is something to move.
                this.referencePoint = referencePoint;

                //Collect all transformed geometry and vertices
                foreach (var element in tfElements)
                {
                    this.tfGeometries.Add(element);
                    this.parentVM.OverlayVM.SnapIgnoreGeometry.Add(element);

                    // Only vertices get start positions and are repositioned later; other elements
                    // stay in tfGeometries for commit and snap ignoring.
                    if (element is Vertex)
                    {
                        Vertex tfVert = element as Vertex;
                        this.tfVertices.Add(tfVert);
                        this.vertexInitialPositions[tfVert] = tfVert.Position;
                    }
                }

                //Collect all connected geometry
                this.tfModels = this.tfVertices.Select(x => x.ModelGeometry).Distinct().ToList();

                // Falls back to the screen projection of the reference point when the mouse is
                // outside the viewport, so the window opens at the geometry.
                Point pos = viewport.PointToScreen(Mouse.GetPosition(viewport));

                if (!viewport.IsMouseOver)
                    pos = viewport.PointToScreen(viewport.Project(referencePoint.ToPoint3D()));

                // Must be set before the final Transform call, because Transform does nothing
                // while Mode is None.
                this.Mode = TransformInteractionModeEnum.Transform;

                //Dpi
                var source = PresentationSource.FromVisual(viewport);
                // Converts device pixels to device-independent units via the diagonal of
                // TransformFromDevice. For example, at 150% scaling M11 is 1/1.5, so pixel x 300
                // becomes 200.
                Point mousePositionProjected = new Point(pos.X * source.CompositionTarget.TransformFromDevice.M11,
                                                         pos.Y * source.CompositionTarget.TransformFromDevice.M22);

                //Start one mouse following window for position input
                if (this.positionInputWindow != null)
                    this.ClosePositionInputWindow();

                // Each start gets a fresh VM. TransformationChanged drives the vertex positions,
                // and ModeChanged toggles the 2D coordinate overlay.
                this.positionInputWindowVM = new PositionInputWindowVM(viewport, availableModes);
                this.positionInputWindowVM.Dimensions.TransformationChanged += this.PositionInputWindowVM_TransformChanged;
                this.positionInputWindowVM.ModeChanged += this.PositionInputWindowVM_ModeChanged;

                // The window lives on another thread; later Move and Close calls go through this
                // handle.
                this.positionInputWindow = MouseFollowWindowBase.StartInNewThread<PositionInputWindow>(viewport, positionInputWindowVM, mousePositionProjected);

                // Makes the overlay match the mode the new VM starts in.
                this.Show2DCoordinateSystem(positionInputWindowVM.Mode == PositionModeEnum.Relative2D);

                //Set the origin flag for model transformation
                this.tfVertices.First().ModelGeometry.OffsetModel.Generator.Algorithm = OffsetAlgorithm.Origin;

                //Start operation
                this.NotifyTransformStarted(new GeometryTransformStartedEventArgs(this.tfVertices.GetAllAffectedGeometries().ToList()));

                // Computes moveVector and updates the window at once, instead of waiting for the
                // first mouse move.
                if (viewport.IsMouseOver)
                    this.Transform(Mouse.GetPosition(viewport), viewport);
            }
        }

        /// <summary>
        /// Transforms the current selection based on the given mouse position
        /// </summary>
        /// <param name="p">The current mouse position</param>
        /// <param name="viewport">The viewport the mouse position is based in</param>
        public override void Transform(Point p, Viewport3DX viewport)
        {
            //Mouse position
            Ray mousePosRay = viewport.UnProject(new SharpDX.Vector2((float)p.X, (float)p.Y));

            //Dpi-Scaling
            var pos = viewport.PointToScreen(p);
            // Same DPI conversion as in Start, so the window follows the cursor in
            // device-independent units.
            var source = PresentationSource.FromVisual(viewport);
            Point mousePositionProjected = new Point(pos.X * source.CompositionTarget.TransformFromDevice.M11,
                                                     pos.Y * source.CompositionTarget.TransformFromDevice.M22);
            // The snap is handled first; an active snap target overrides the plane intersection.
            if (Mode == TransformInteractionModeEnum.Transform)
            {
                //Handle overlay 
                parentVM.OverlayVM.HandleSnap(mousePosRay, p, viewport, SnapModeEnum.All);
                // Without a snap, the mouse ray hits a plane through the reference point whose
                // normal is the camera look direction. For example, a reference point at (0,0,0)
                // with look direction (0,0,-1) gives the plane z=0, and a hit at (2,3,0) makes
                // moveVector (2,3,0).
                if (parentVM.OverlayVM.Mode == SnapModeEnum.None)
                {
                    //Collision with the look plane
                    Plane collisionPlane = new Plane(this.referencePoint.ToVector3(), this.parentVM.Camera.LookDirection.ToVector3());

                    // A ray parallel to the plane gives no hit, and moveVector keeps its last
                    // value.
                    if (collisionPlane.Intersects(ref mousePosRay, out Vector3 intersectPoint))
                    {
                        this.moveVector = intersectPoint.ToSimVector3D() - this.referencePoint.ToSimVector3D();
                        // Only the VM is updated here, with the view matrix passed along; vertices
                        // move later through its TransformationChanged event.
                        this.positionInputWindowVM.Transform(this.moveVector, this.referencePoint, viewport.Camera.GetViewMatrix3D().ToSimMatrix3D());
                    }
                }
                else
                {
                    // Moves the reference point exactly onto the snap position.
                    this.moveVector = parentVM.OverlayVM.Position3D.ToSimPoint3D() - this.referencePoint;
                    this.positionInputWindowVM.Transform(this.moveVector, this.referencePoint, viewport.Camera.GetViewMatrix3D().ToSimMatrix3D());
                }
            }
            else if (Mode == TransformInteractionModeEnum.SetReferencePoint)
            {
                //Move in snapping mode
                parentVM.OverlayVM.HandleSnap(mousePosRay, p, viewport, SnapModeEnum.All);
            }

            // The window follows the cursor in both Transform and SetReferencePoint modes.
            if (this.Mode != TransformInteractionModeEnum.None)
                this.positionInputWindow.Move(mousePositionProjected);
        }

        /// <summary>
        /// Commits the current transfomation
        /// <para>
        /// This should save all made changes and close the operation process
        /// </para>
        /// </summary>
        public override void Commit()
        {
            // Read before EndOperation, which receives it as the snap target.
            BaseGeometry snapGeometry = this.parentVM.OverlayVM.SnapGeometry;
            SimNetworkGeometryModelConnector partialConnector = null;

            // Cleared here; MouseDown sets it to true only after Commit returns.
            this.isEndingClick = false;
            this.ClosePositionInputWindow();

            // The flags in the result decide whether the finished event is raised and whether an
            // undo item is registered.
            var res = this.EndOperation(true, snapGeometry);

            // Drops geometry whose ModelGeometry became null, so the First() calls below reach a
            // model.
            this.tfGeometries.RemoveWhere(t => t.ModelGeometry == null);

            // Skipped if every transformed geometry was removed above.
            if (res.InvokeOperationFinished && this.tfGeometries.Any())
                this.tfGeometries.First().ModelGeometry.OnOperationFinished(this.tfGeometries);

            //Sim network
            if (this.isPartial && this.tfGeometries.Any() && this.tfGeometries.First().ModelGeometry.Model.Exchange.SimNetworkModelConnectors.TryGetValue(
                this.tfGeometries.First().ModelGeometry.Model, out var connector))
            {
                // The connector is kept so the undo item can update static connectors on undo and
                // redo.
                connector.EndPartialTransform(this.tfGeometries);
                partialConnector = connector;
            }

            if (res.RegisterUndo)
            {
                // The dictionary is copied because vertexInitialPositions is cleared on the next
                // Start.
                MoveUndoItem item = new MoveUndoItem(new Dictionary<Vertex, SimPoint3D>(this.vertexInitialPositions), this.moveVector, partialConnector);
                this.parentVM.ParentVM.UndoManager.Register(item);
            }

            // Base commit runs last, after the undo item is registered.
            base.Commit();
        }

        /// <summary>
        /// Aborts the current transformation
        /// <para>
        /// This should end all ongoing transformation and return all changed geometry to their initial state
        /// Should be called either when the user cancels the transformation (using the Escape key) or when Commit() can't finish its operation.
        /// </para>
        /// </summary>
        public override void Abort()
        {
            this.isEndingClick = false;
            this.ClosePositionInputWindow();
            // No snap geometry is passed, since the move is being discarded.
            var res = this.EndOperation(false, null);

            SimNetworkGeometryModelConnector partialConnector = null;
            if (this.isPartial && this.tfGeometries.First().ModelGeometry.Model.Exchange.SimNetworkModelConnectors.TryGetValue(
                this.tfGeometries.First().ModelGeometry.Model, out var connector))
            {
                connector.EndPartialTransform(this.tfGeometries);
                partialConnector = connector;
            }

            // Builds a throwaway undo item and runs its Undo to return each vertex to its start
            // position; it is never registered.
            if (res.UndoTransform)
            {
                MoveUndoItem item = new MoveUndoItem(new Dictionary<Vertex, SimPoint3D>(this.vertexInitialPositions), this.moveVector, partialConnector);
                item.Undo();
            }

            base.Abort();
        }

        /// <summary>
        /// Unsubscribes first so late events from the closing window cannot move vertices.
        /// </summary>
        private void ClosePositionInputWindow()
        {
            this.positionInputWindowVM.Dimensions.TransformationChanged -= this.PositionInputWindowVM_TransformChanged;
            this.positionInputWindow.Close();
            this.positionInputWindow = null;
        }

        /// <summary>
        /// Sets each vertex to its start position plus relative, so repeated calls never
        /// accumulate. For example, start (1,0,0) with relative (0,2,0) gives (1,2,0) on every
        /// call. SyncTimer is paused during the update and restarted after it.
        /// </summary>
        private void OnTransformChanged(SimVector3D relative)
        {
            //Stop sync timer
            this.SyncTimer.Stop();

            //Collection changed - we don't transform
            if (this.tfVertices.Count > 0)
            {
                //Batch transformations
                this.tfModels.ForEach(x => x.StartBatchOperation());

                // Runs inside per-model batch operations that are started above and ended below.
                foreach (var v in this.tfVertices)
                {
                    //Work-around - Absolute position is currently based on the last right click position
                    v.Position = this.vertexInitialPositions[v] + relative;
                }

                this.tfModels.ForEach(x => x.EndBatchOperation());
            }

            //Start again
            this.SyncTimer.Start();
        }

        /// <summary>
        /// The VM converts its current input into a vector, using the reference point and the
        /// current camera view matrix.
        /// </summary>
        private void PositionInputWindowVM_TransformChanged(object sender, EventArgs e)
        {
            this.OnTransformChanged(this.positionInputWindowVM.TransformVector(this.referencePoint,
                                                                               parentVM.Camera.GetViewMatrix3D().ToSimMatrix3D()));
        }

        /// <summary>
        /// The sender is assumed to be the PositionInputWindowVM that raised the event.
        /// </summary>
        private void PositionInputWindowVM_ModeChanged(object sender, EventArgs e)
        {
            this.Show2DCoordinateSystem(((PositionInputWindowVM)sender).Mode == PositionModeEnum.Relative2D);
        }

        private void Show2DCoordinateSystem(bool show)
        {
            this.parentVM.OverlayVM.Show2DCoordinateSystem = show;
        }

        /// <summary>
        /// Handles keyboard input using the WPF framework
        /// </summary>
        /// <param name="args">The key down event args</param>
        public override void KeyDown(KeyEventArgs args)
        {
            // Checks cancel, then accept, then the reference-point gesture. In SetReferencePoint
            // mode, cancel and accept are swallowed without effect.
            if (Mode != TransformInteractionModeEnum.None)
            {
                if (UserSettings.CancelGesture.Matches(this, args))
                {
                    if (Mode == TransformInteractionModeEnum.Transform)
                        Abort();

                    args.Handled = true;
                    return;
                }
                else if (UserSettings.AcceptGesture.Matches(this, args))
                {
                    if (Mode == TransformInteractionModeEnum.Transform)
                        Commit();

                    args.Handled = true;
                    return;
                }
                else if (UserSettings.SetReferencePointGesture.Matches(this, args))
                {
                    this.SwitchToReferencePointMode();

                    args.Handled = true;
                    return;
                }
                // Unmatched keys go to the input window VM so typed values reach its dimensions.
                this.positionInputWindowVM.KeyDown(args);
            }
        }

        /// <summary>
        /// Handles keyboard input using the WPF framework
        /// </summary>
        /// <param name="args">The key up event args</param>
        public override void KeyUp(KeyEventArgs args)
        {
            // Releasing the reference-point gesture returns to transform mode at the current mouse
            // position, whatever the current mode.
            if (UserSettings.SetReferencePointGesture.Matches(this, args))
            {
                this.SwitchToTransformMode(Mouse.GetPosition(parentVM.ViewportControl), parentVM.ViewportControl);
            }
        }

        /// <summary>
        /// Handles mouse input using the WPF framework
        /// </summary>
        /// <param name="args">The mouse down event args</param>
        public override void MouseDown(MouseButtonEventArgs args)
        {
            // A left click commits the move, and isEndingClick is set afterward so the following
            // mouse-up is consumed.
            if (Mode == TransformInteractionModeEnum.Transform)
            {
                if (args.ChangedButton == System.Windows.Input.MouseButton.Left)
                {
                    this.Commit();
                    isEndingClick = true;
                    args.Handled = true;
                    return;
                }
            }
            else if (Mode == TransformInteractionModeEnum.SetReferencePoint)
            {
                // Swallowed here because the reference point is taken on mouse-up.
                args.Handled = true;
            }
        }

        /// <summary>
        /// Handles mouse input using the WPF framework
        /// </summary>
        /// <param name="args">The mouse up event args</param>
        /// <param name="viewport">The viewport receiving the mouse input</param>
        public override void MouseUp(MouseButtonEventArgs args, Viewport3DX viewport)
        {
            // In SetReferencePoint mode, releasing the mouse places the reference point at the
            // cursor.
            if (Mode == TransformInteractionModeEnum.SetReferencePoint)
            {
                this.SetReferencePoint(args.GetPosition(viewport), viewport);
                args.Handled = true;
                return;
            }
            else if (Mode != TransformInteractionModeEnum.None)
            {
                // Mouse-ups are consumed for as long as any non-None mode is active.
                args.Handled = true;
                return;
            }
            else
            {
                // Swallows, once, the mouse-up that follows a committing click.
                if (isEndingClick)
                {
                    args.Handled = true;
                    isEndingClick = false;
                }
            }
        }

        /// <summary>
        /// Sets the current reference point based on the given mouse position
        /// </summary>
        /// <param name="point">The mouse position</param>
        /// <param name="viewport">The viewport the mouse position is based on</param>
        protected void SetReferencePoint(Point point, Viewport3DX viewport)
        {
            // Uses the snapped point when snapping to a point, otherwise the look-plane hit, then
            // subtracts moveVector. For example, with moveVector (2,0,0) a click at (5,1,0) makes
            // the reference point (3,1,0).
            if (Mode == TransformInteractionModeEnum.SetReferencePoint)
            {
                if (parentVM.OverlayVM.Mode == SnapModeEnum.Point)
                {
                    this.referencePoint = parentVM.OverlayVM.Position3D.ToSimPoint3D();
                    this.referencePoint -= this.moveVector;
                    return;
                }

                // The plane below passes through the current reference point and faces the camera,
                // matching Transform.
                Ray mousePosRay = viewport.UnProject(new Vector2((float)point.X, (float)point.Y));

                Plane plane = new Plane(this.referencePoint.ToVector3(), this.parentVM.Camera.LookDirection.ToVector3());

                if (plane.Intersects(ref mousePosRay, out Vector3 intersect))
                {
                    this.referencePoint = intersect.ToSimPoint3D();
                    this.referencePoint -= this.moveVector;
                }
            }
        }
    }
}
