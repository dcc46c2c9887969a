/*
 * The code-behind of a WPF viewport control that routes mouse and keyboard input to the view
 * model's move and rotate operations, to camera panning and to object selection. Depth is sampled
 * asynchronously: a handler puts a screen point on the depth mesh communicator, asks for a sample
 * on the next frame and invalidates rendering. The renderer then raises ReturnNDCPoint, and
 * Communicator_ReturnNDCPoint turns that point into a world position that either drives the active
 * move or re-targets the camera. previousPoint carries the cursor position from one pan mouse-move
 * to the next.
 */
using HelixToolkit.SharpDX.Core;
using SIMULTAN.UI.Win32Interop;
using SIMULTAN.UI.Utils;
using GeometryViewer.Model;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using HelixToolkit.Wpf.SharpDX;
using System.Windows.Media.Media3D;

namespace SitePlanner
{
    /// <summary>
    /// Interaction logic for SitePlannerViewportWidget.xaml
    /// </summary>
    public partial class SitePlannerViewportWidget : UserControl
    {
        /// <summary>
        /// Hard cast of DataContext: a DataContext of any other non-null type makes every access
        /// throw.
        /// </summary>
        private Viewport.SitePlannerViewportWidgetVM VM => (Viewport.SitePlannerViewportWidgetVM)DataContext;

        /// <summary>
        /// Remembers the view model whose PropertyChanged is subscribed, so that it can be
        /// unsubscribed when DataContext changes.
        /// </summary>
        Viewport.SitePlannerViewportWidgetVM currentVM;

        /// <summary>
        /// Last cursor position in viewport coordinates while panning, used to compute each move's
        /// delta.
        /// </summary>
        Point previousPoint;

        /// <summary>
        /// Dispatcher of the thread that built the control, used to run SynchronizeEntities from
        /// the depth callbacks.
        /// </summary>
        private System.Windows.Threading.Dispatcher dispatcher; 

        /// <summary>
        /// True if the right mouse button is currently pressed
        /// </summary>
        public bool IsRightMouseDown { get; private set; }

        public SitePlannerViewportWidget()
        {
            InitializeComponent();
            dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
        }

        private void SitePlannerViewportWidget_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            // Hooks the depth callback only while no view model has been attached yet.
            if (currentVM == null){
                DepthMeshGeometry.Communicator.ReturnNDCPoint += Communicator_ReturnNDCPoint;
            }

            if (DataContext is Viewport.SitePlannerViewportWidgetVM)
            {
                if (currentVM != null)
                    currentVM.PropertyChanged -= VM_PropertyChanged;

                // The view model gets a reference to this control before its tile manager is
                // updated.
                VM.ViewportControl = this;
                VM.UpdateTileManager();
                VM.PropertyChanged += VM_PropertyChanged;
                currentVM = VM;

            }


        }

        private void VM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Notifications that arrive before the control is initialized are dropped.
            if (!IsInitialized)
                return;

            switch (e.PropertyName)
            {
                case nameof(VM.UpdateCameraTarget):
                    {
                        // Samples depth at the viewport center, and the answer arrives later in
                        // Communicator_ReturnNDCPoint, which moves the camera target.
                        if (VM.UpdateCameraTarget)
                        {
                            DepthMeshGeometry.Communicator.MouseClickPoint = GetViewpointCenter();
                            DepthMeshGeometry.Communicator.SamplePointNextFrame = true;
                            ViewportControl.InvalidateRender();
                        }
                        break;
                    }
                default:
                    break;
            }

            
        }

        /// <summary>
        /// Unprojects the sampled point with the inverse view-projection matrix and then divides by
        /// W. For example, a transformed point of (2,4,6,2) gives the world point (1,2,3).
        /// </summary>
        private void Communicator_ReturnNDCPoint(object sender, Point4D ndcPoint)
        {
            
            //test if Z Value smaller 1 --> transformation errors
            if (ndcPoint.Z < 1)
            {
                var wvPoint = ViewportControl.GetViewProjectionMatrix().Inverted()
                                    .ToMatrix3D()
                                    .Transform(ndcPoint);
                var wvPoint3DHomo = new SIMULTAN.Data.SimMath.SimVector3D(wvPoint.X / wvPoint.W, wvPoint.Y / wvPoint.W, wvPoint.Z / wvPoint.W);

                // During a move, the world point is converted with FromWSToWGS and passed to
                // Transform together with a placeholder screen point of (0,0).
                if (VM.MoveOperation.IsStarted)
                {
                    VM.MoveOperation.Transform(new Point(0, 0), ViewportControl, VM.FromWSToWGS(wvPoint3DHomo.ToPoint3D()).ToSimVector3D());
                    dispatcher.Invoke(() => VM.SynchronizeEntities());
                }
                else if (VM.IsPanning || (VM.UpdateCameraTarget == true && !VM.IsPanning))
                {

                    // The camera target is re-aimed only at tile zoom level 8 or higher.
                    if(VM.TileManager.CurrentZoomLevel>= 8)
                    {
                        // Projects the sampled point onto the view axis. With the camera at the
                        // origin, a look direction of (0,0,2) normalized to (0,0,1) and a point at
                        // (3,0,10), proj is 10 and the target becomes (0,0,10), which is on the
                        // axis at the sampled depth.
                        var pointVector = wvPoint3DHomo.ToSimPoint3D() - VM.Camera.Position.ToSimPoint3D();
                        var cameraDirectionNormalized = VM.Camera.LookDirection.ToSimVector3D();
                        cameraDirectionNormalized.Normalize();
                        var proj = SIMULTAN.Data.SimMath.SimVector3D.DotProduct(cameraDirectionNormalized, pointVector);

                        var newWSPoint = VM.Camera.Position.ToSimPoint3D() + proj * cameraDirectionNormalized;

                        VM.SetCameraTarget(newWSPoint.ToPoint3D());
                    }
                }
            }   
        }

        private void SitePlannerViewportWidget_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Viewport3DX viewport3D = e.Source as Viewport3DX;

            // Move gets the click first, then rotate, and selection runs only if neither marked
            // the event handled.
            if (!e.Handled)
                VM.MoveOperation.MouseDown(e);

            if (!e.Handled)
                VM.RotateOperation.MouseDown(e);

            if (!e.Handled)
            {
                if (viewport3D.FindNearest(e.GetPosition(viewport3D), out var point, out var normal, out var element, out var model))
                {
                    // A hit element whose DataContext is not a mesh gives null, which clears the
                    // selection the same way a miss does.
                    var mesh = element.DataContext as MeshGeometryModel3D;
                    VM.SetSelectedObject(mesh);
                }
                else
                {
                    VM.SetSelectedObject(null);
                }
            }

        }

        public void ZoomTo(Rect3D bounds, double animationTime = 0)
        {
            // Halving each size while Location stays fixed fits a smaller box at the min corner. A
            // 100-unit box becomes 50 units, so the view zooms closer and the center shifts toward
            // that corner.
            double padding_factor = 0.5;

            bounds.SizeX *= padding_factor;
            bounds.SizeY *= padding_factor;
            bounds.SizeZ *= padding_factor;


            ViewportControl.ZoomExtents(bounds, animationTime);
        }

        private void ViewportControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            // InfiniteZoom stays on while Left Shift is held and is reset on key up.
            if(e.Key == Key.LeftShift)
            {
                ViewportControl.InfiniteZoom = true;
            }

            // Starting an operation marks the key handled, so the same key press is not also
            // forwarded to KeyDown.
            if (UserSettings.MoveGesture.Matches(this, e))
            {
                VM.MoveOperation.Start(ViewportControl);

                e.Handled = true;
            }
            else if (UserSettings.RotateGesture.Matches(this, e))
            {
                VM.RotateOperation.Start(ViewportControl);

                e.Handled = true;
            }

            if(!e.Handled)
            VM.MoveOperation.KeyDown(e);

            if (!e.Handled)
                VM.RotateOperation.KeyDown(e);
        }

        private void ViewportControl_PreviewKeyUp(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.LeftShift)
            {
                ViewportControl.InfiniteZoom = false;
            }

            // Key-up goes to both operations regardless of Handled.
            VM.MoveOperation.KeyUp(e);
            VM.RotateOperation.KeyUp(e);
        }

        private void ViewportControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // Move handles the release first, and rotate sees it only if move left it unhandled.
            if (!e.Handled)
                VM.MoveOperation.MouseUp(e, ViewportControl);

            if (!e.Handled)
                VM.RotateOperation.MouseUp(e, ViewportControl);

        }

        private void ViewportControl_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            var p = e.GetPosition(ViewportControl);

            // Move is driven through a depth sample at the cursor converted to device pixels,
            // while rotate is applied directly with the raw position.
            if (VM.MoveOperation.IsStarted)
            {
                DepthMeshGeometry.Communicator.MouseClickPoint = CorrectDPIScaling(p);
                DepthMeshGeometry.Communicator.SamplePointNextFrame = true;
                ViewportControl.InvalidateRender();
            }
            else if (VM.RotateOperation.IsStarted)
            {
                VM.RotateOperation.Transform(p, ViewportControl);
                ViewportControl.InvalidateRender();
                dispatcher.Invoke(() => VM.SynchronizeEntities());
            }

            // Wrap-around panning: when the cursor leaves the viewport, it is warped to the
            // opposite edge. With a width of 800 and x at -3, x becomes 800 and previousPoint is
            // reset there. The delta is taken before the wrap, so the jump itself is not panned.
            if (VM.IsPanning == true)
            {
                var currentPoint = p;
                var delta = currentPoint - previousPoint;
                Point lowerBounds = new Point(0,0);
                Point higherBounds = new Point(ViewportControl.ActualWidth, ViewportControl.ActualHeight);
                bool recentered = false;
                if (currentPoint.X < lowerBounds.X )
                {
                    currentPoint.X = higherBounds.X;
                    recentered = true;

                }
                else if (currentPoint.X > higherBounds.X)
                {
                    currentPoint.X = lowerBounds.X;
                    recentered = true;
                }

                if ((currentPoint.Y < lowerBounds.Y))
                {
                    currentPoint.Y = higherBounds.Y;
                    recentered = true;
                }
                else if (currentPoint.Y > higherBounds.Y)
                {
                    currentPoint.Y = lowerBounds.Y;
                    recentered = true;
                }

                if(recentered)
                {
                    previousPoint = new Point((int)currentPoint.X, (int)currentPoint.Y);   // Round that point, otherwise SetCursorPos will not be correct and "flip" the camera
                    var screenCoordinates = ViewportControl.PointToScreen(currentPoint);
                    User32.SetCursorPos((int)screenCoordinates.X, (int)screenCoordinates.Y);
                }
                else
                {
                    previousPoint = currentPoint;
                }
                
                // After each pan step the center is resampled, so the camera target follows the
                // terrain.
                VM.PanCamera(delta);

                DepthMeshGeometry.Communicator.MouseClickPoint = GetViewpointCenter();
                DepthMeshGeometry.Communicator.SamplePointNextFrame = true;
                ViewportControl.InvalidateRender();

                e.Handled = true;
            }
        }

        private void ViewportControl_RenderExceptionOccurred(object sender, HelixToolkit.SharpDX.Core.Utilities.RelayExceptionEventArgs e)
        {
            Console.WriteLine(e);
        }

        private void ViewportControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Viewport3DX viewport3D = e.Source as Viewport3DX;
            if (viewport3D.FindNearest(e.GetPosition(viewport3D), out var point, out var normal, out var element, out var model))
            {
                var mesh = element.DataContext as MeshGeometryModel3D;

                if (mesh is null)
                    return;

                VM.ModelDoubleClicked(mesh);
            }
        }

        private void ViewportControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // IsRightMouseDown is tracked for every right press, whether or not it starts panning.
            if (e.ChangedButton == MouseButton.Right)
                IsRightMouseDown = true;

            // Middle always pans, and right pans only in Pan camera mode. Capturing the mouse
            // keeps move events arriving outside the viewport, which the wrap logic relies on.
            if (e.ChangedButton == MouseButton.Middle || (VM.CurrentCameraMode == Viewport.SitePlannerViewportWidgetVM.CameraMode.Pan && e.ChangedButton == MouseButton.Right))
            {
                ViewportControl.CaptureMouse();
                var p = e.GetPosition(ViewportControl);

                VM.StartPanning();
                previousPoint = p;
                Mouse.OverrideCursor = Cursors.ScrollAll;


                e.Handled = true;
            }
            
        }

        private void ViewportControl_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {

            if(e.ChangedButton == MouseButton.Right)
                IsRightMouseDown = false;

            // Releasing middle or right ends any active pan, whichever button started it.
            if(e.ChangedButton == MouseButton.Middle || e.ChangedButton == MouseButton.Right)
            {
                if (VM.IsPanning)
                {
                    VM.StopPanning();
                    ViewportControl.ReleaseMouseCapture();
                    Mouse.OverrideCursor = null;
                    e.Handled = true;
                }
            }
        }


        /// <summary>
        /// Converts a viewport point to screen coordinates and scales them by TransformFromDevice,
        /// so device pixels become device-independent units.
        /// </summary>
        private Point ToDpiScreenPos(Point point)
        {
            var aPoint = ViewportControl.PointToScreen(point);
            System.Windows.PresentationSource source = PresentationSource.FromVisual(ViewportControl);
            return new Point(aPoint.X * source.CompositionTarget.TransformFromDevice.M11, aPoint.Y * source.CompositionTarget.TransformFromDevice.M22);
        }

        /// <summary>
        /// Divides by the TransformFromDevice scale, turning device-independent units into device
        /// pixels. At 150% scaling M11 is 1/1.5, so 100 units become 150 pixels.
        /// </summary>
        private Point CorrectDPIScaling(Point point)
        {
            var source = PresentationSource.FromVisual(ViewportControl);
            return new Point(point.X / source.CompositionTarget.TransformFromDevice.M11, point.Y / source.CompositionTarget.TransformFromDevice.M22);
        }

        /// <summary>
        /// The viewport center in device pixels, used for the camera-target depth samples.
        /// </summary>
        private Point GetViewpointCenter() => CorrectDPIScaling(new Point(ViewportControl.ActualWidth / 2, ViewportControl.ActualHeight / 2));

    }
}
