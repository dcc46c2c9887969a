// Stand-in for HelixToolkit.Wpf.SharpDX: Viewport3DX, the 3D viewport control. It holds its camera, effects manager
// and elements and draws nothing. Projection, unprojection and hit tests are computed from the camera, the control's
// size and the held geometry, so picking by ray works.
using HelixToolkit.SharpDX.Core;
using HelixToolkit.SharpDX.Core.Model.Scene;
using HelixToolkit.SharpDX.Core.Utilities;
using SharpDX;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using Point = System.Windows.Point;

namespace HelixToolkit.Wpf.SharpDX
{
    /// <summary>
    /// A viewport showing <see cref="Element3D"/> items through a <see cref="Camera"/>
    /// </summary>
    public class Viewport3DX : ItemsControl
    {
        #region Dependency properties

        /// <summary>
        /// Dependency property of <see cref="Camera"/>
        /// </summary>
        public static readonly DependencyProperty CameraProperty =
            DependencyProperty.Register(nameof(Camera), typeof(Camera), typeof(Viewport3DX), new PropertyMetadata(null));

        /// <summary>
        /// Dependency property of <see cref="EffectsManager"/>
        /// </summary>
        public static readonly DependencyProperty EffectsManagerProperty =
            DependencyProperty.Register(nameof(EffectsManager), typeof(IEffectsManager), typeof(Viewport3DX), new PropertyMetadata(null));

        /// <summary>
        /// Dependency property of <see cref="ForwardMoveSpeed"/>
        /// </summary>
        public static readonly DependencyProperty ForwardMoveSpeedProperty =
            DependencyProperty.Register(nameof(ForwardMoveSpeed), typeof(double), typeof(Viewport3DX), new PropertyMetadata(1.0));

        /// <summary>
        /// Dependency property of <see cref="InfiniteZoom"/>
        /// </summary>
        public static readonly DependencyProperty InfiniteZoomProperty =
            DependencyProperty.Register(nameof(InfiniteZoom), typeof(bool), typeof(Viewport3DX), new PropertyMetadata(false));

        #endregion

        #region Properties

        /// <summary>
        /// The camera
        /// </summary>
        public Camera Camera
        {
            get { return (Camera)GetValue(CameraProperty); }
            set { SetValue(CameraProperty, value); }
        }

        /// <summary>
        /// The effects manager holding the render techniques
        /// </summary>
        public IEffectsManager EffectsManager
        {
            get { return (IEffectsManager)GetValue(EffectsManagerProperty); }
            set { SetValue(EffectsManagerProperty, value); }
        }

        /// <summary>
        /// Speed of the camera when moving forward
        /// </summary>
        public double ForwardMoveSpeed
        {
            get { return (double)GetValue(ForwardMoveSpeedProperty); }
            set { SetValue(ForwardMoveSpeedProperty, value); }
        }

        /// <summary>
        /// Whether zooming may move the camera past the point zoomed at
        /// </summary>
        public bool InfiniteZoom
        {
            get { return (bool)GetValue(InfiniteZoomProperty); }
            set { SetValue(InfiniteZoomProperty, value); }
        }

        /// <summary>
        /// The matrices of the current view, made from the camera and the size of the control
        /// </summary>
        public RenderContext RenderContext
        {
            get
            {
                renderContext.ActualWidth = ActualWidth;
                renderContext.ActualHeight = ActualHeight;
                var camera = Camera;
                if (camera != null)
                {
                    renderContext.ViewMatrix = camera.CreateViewMatrix();
                    renderContext.ProjectionMatrix = camera.CreateProjectionMatrix(ActualHeight > 0 ? ActualWidth / ActualHeight : 1.0);
                }
                else
                {
                    renderContext.ViewMatrix = Matrix.Identity;
                    renderContext.ProjectionMatrix = Matrix.Identity;
                }
                return renderContext;
            }
        }
        private readonly RenderContext renderContext = new RenderContext();

        #endregion

        /// <summary>
        /// Raised when rendering fails. The stand-in draws nothing and never raises it.
        /// </summary>
        public event EventHandler<RelayExceptionEventArgs> RenderExceptionOccurred;

        /// <summary>
        /// Raised after a frame has been drawn. The stand-in raises it after each <see cref="InvalidateRender"/>, once the
        /// dispatcher gets to rendering (as a real frame comes after the request).
        /// </summary>
        public event EventHandler OnRendered;

        /// <summary>
        /// Asks for the scene to be drawn again. The stand-in draws nothing and raises <see cref="OnRendered"/>.
        /// </summary>
        public void InvalidateRender()
        {
            Dispatcher.BeginInvoke(new Action(() => OnRendered?.Invoke(this, EventArgs.Empty)), System.Windows.Threading.DispatcherPriority.Render);
        }

        /// <summary>
        /// Returns the product of the camera's view and projection matrix
        /// </summary>
        public Matrix GetViewProjectionMatrix()
        {
            var context = RenderContext;
            return context.ViewMatrix * context.ProjectionMatrix;
        }

        /// <summary>
        /// Returns the ray in world space that passes through a point of the control
        /// </summary>
        /// <param name="point2d">The point in pixels, with the origin at the top left</param>
        /// <returns>The ray, starting on the near plane and pointing into the scene</returns>
        public Ray UnProject(Vector2 point2d)
        {
            var context = RenderContext;
            var inverse = context.ViewMatrix * context.ProjectionMatrix;
            inverse.Invert();

            float x = ActualWidth > 0 ? (float)(2.0 * point2d.X / ActualWidth - 1.0) : 0f;
            float y = ActualHeight > 0 ? (float)(1.0 - 2.0 * point2d.Y / ActualHeight) : 0f;
            var near = Vector3.TransformCoordinate(new Vector3(x, y, 0f), inverse);
            var far = Vector3.TransformCoordinate(new Vector3(x, y, 1f), inverse);
            return new Ray(near, Vector3.Normalize(far - near));
        }

        /// <summary>
        /// Returns where a point in world space appears on the control
        /// </summary>
        /// <param name="point">The point in world space</param>
        /// <returns>The point in pixels, with the origin at the top left</returns>
        public Point Project(Point3D point)
        {
            var screen = Vector3.TransformCoordinate(new Vector3((float)point.X, (float)point.Y, (float)point.Z), RenderContext.ScreenViewProjectionMatrix);
            return new Point(screen.X, screen.Y);
        }

        /// <summary>
        /// Moves the camera so that <paramref name="bounds"/> fits into the view
        /// </summary>
        /// <param name="bounds">The box to show</param>
        /// <param name="animationTime">Duration of the move in milliseconds. The stand-in moves at once.</param>
        public void ZoomExtents(Rect3D bounds, double animationTime = 0)
        {
            if (Camera is PerspectiveCamera perspectiveCamera)
                perspectiveCamera.ZoomExtents(this, bounds, animationTime);
        }

        /// <summary>
        /// Finds the nearest visible element under a point of the control
        /// </summary>
        /// <param name="position">The point in pixels</param>
        /// <param name="point">The hit point in world space</param>
        /// <param name="normal">The normal at the hit point</param>
        /// <param name="model">The element that was hit</param>
        /// <param name="node">The scene node of the element that was hit</param>
        /// <returns>True when an element was hit</returns>
        public bool FindNearest(Point position, out Point3D point, out Vector3D normal, out Element3D model, out SceneNode node)
        {
            point = new Point3D();
            normal = new Vector3D();
            model = null;
            node = null;

            var ray = UnProject(new Vector2((float)position.X, (float)position.Y));
            var context = RenderContext;
            var hits = new List<HitTestResult>();
            foreach (var element in Items.OfType<GeometryModel3D>())
            {
                if (element.Visibility == Visibility.Visible && element.IsHitTestVisible)
                    element.HitTest(context, ray, hits);
            }

            var nearest = hits.OrderBy(x => x.Distance).FirstOrDefault();
            if (nearest == null)
                return false;

            point = new Point3D(nearest.PointHit.X, nearest.PointHit.Y, nearest.PointHit.Z);
            normal = new Vector3D(nearest.NormalAtHit.X, nearest.NormalAtHit.Y, nearest.NormalAtHit.Z);
            model = nearest.ModelHit as Element3D;
            node = model?.SceneNode;
            return true;
        }
    }
}
