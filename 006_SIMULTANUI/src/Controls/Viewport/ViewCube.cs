using HelixToolkit.Wpf.SharpDX;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Media3D;

namespace SIMULTAN.UI.Controls.Viewport
{
    /// <summary>
    /// Buttons that turn the camera of a viewport to the standard views (top, front, back, left, right, bottom) while
    /// it keeps looking at the same point. Without a <see cref="Viewport"/> of its own it turns the
    /// <see cref="Viewport3DXExt"/> in the same panel
    /// </summary>
    public class ViewCube : Control
    {
        /// <summary>
        /// The viewport whose camera is turned
        /// </summary>
        public Viewport3DX Viewport
        {
            get { return (Viewport3DX)GetValue(ViewportProperty); }
            set { SetValue(ViewportProperty, value); }
        }
        /// <summary>
        /// Dependency property for <see cref="Viewport"/>
        /// </summary>
        public static readonly DependencyProperty ViewportProperty =
            DependencyProperty.Register(nameof(Viewport), typeof(Viewport3DX), typeof(ViewCube), new PropertyMetadata(null));

        /// <summary>
        /// Set when a mouse button was pressed on the view cube, so that the viewport below does not also take the press as
        /// its own. Whoever reads it resets it
        /// </summary>
        public bool ViewCubeClicked { get; set; }

        /// <summary>
        /// The time the camera takes to turn, in milliseconds
        /// </summary>
        private const double AnimationTime = 300;

        private UniformGrid buttons;

        /// <summary>
        /// Creates a new <see cref="ViewCube"/>
        /// </summary>
        public ViewCube()
        {
            this.HorizontalAlignment = HorizontalAlignment.Right;
            this.VerticalAlignment = VerticalAlignment.Top;
            this.Margin = new Thickness(5);

            this.buttons = new UniformGrid { Columns = 3 };
            AddButton("T", new Vector3D(0, -1, 0), new Vector3D(0, 0, -1));
            AddButton("F", new Vector3D(0, 0, -1), new Vector3D(0, 1, 0));
            AddButton("B", new Vector3D(0, 0, 1), new Vector3D(0, 1, 0));
            AddButton("L", new Vector3D(1, 0, 0), new Vector3D(0, 1, 0));
            AddButton("R", new Vector3D(-1, 0, 0), new Vector3D(0, 1, 0));
            AddButton("U", new Vector3D(0, 1, 0), new Vector3D(0, 0, 1));

            AddVisualChild(this.buttons);
            AddLogicalChild(this.buttons);
            this.Loaded += ViewCube_Loaded;
        }

        private void AddButton(string text, Vector3D lookDirection, Vector3D upDirection)
        {
            var button = new Button { Content = text, Width = 22, Height = 22, Focusable = false };
            button.Click += (s, e) => LookAlong(lookDirection, upDirection);
            this.buttons.Children.Add(button);
        }

        private void ViewCube_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.Viewport == null && this.Parent is Panel panel)
                this.Viewport = panel.Children.OfType<Viewport3DXExt>().FirstOrDefault();
        }

        /// <summary>
        /// Turns the camera so that it looks along a direction at the point it looks at now, from the same distance
        /// </summary>
        /// <param name="direction">The new look direction (normalized)</param>
        /// <param name="upDirection">The new up direction</param>
        private void LookAlong(Vector3D direction, Vector3D upDirection)
        {
            var camera = this.Viewport?.Camera;
            if (camera == null)
                return;

            var target = camera.Position + camera.LookDirection;
            camera.LookAt(target, direction * camera.LookDirection.Length, upDirection, AnimationTime);
            this.Viewport.InvalidateRender();
        }

        /// <inheritdoc />
        protected override void OnPreviewMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            this.ViewCubeClicked = true;
            base.OnPreviewMouseDown(e);
        }

        #region Visual child

        /// <inheritdoc />
        protected override int VisualChildrenCount => 1;

        /// <inheritdoc />
        protected override System.Windows.Media.Visual GetVisualChild(int index)
        {
            return this.buttons;
        }

        /// <inheritdoc />
        protected override Size MeasureOverride(Size constraint)
        {
            this.buttons.Measure(constraint);
            return this.buttons.DesiredSize;
        }

        /// <inheritdoc />
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            this.buttons.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        #endregion
    }
}
