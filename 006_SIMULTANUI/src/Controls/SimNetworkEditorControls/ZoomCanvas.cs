using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SIMULTAN.UI.Controls.SimNetworkEditorControls
{
    /// <summary>
    /// The canvas of the network editor: as large as its children reach (so a scroll viewer around it can show all of
    /// them) and zoomed with Ctrl + mouse wheel
    /// </summary>
    public class ZoomCanvas : Canvas
    {
        /// <summary>
        /// The zoom factor
        /// </summary>
        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }
        /// <summary>
        /// Dependency property for <see cref="Zoom"/>
        /// </summary>
        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register(nameof(Zoom), typeof(double), typeof(ZoomCanvas),
                new PropertyMetadata(1.0, (d, e) => ((ZoomCanvas)d).scale.ScaleX = ((ZoomCanvas)d).scale.ScaleY = (double)e.NewValue),
                x => x is double zoom && zoom >= MinZoom && zoom <= MaxZoom);

        private const double MinZoom = 0.1;
        private const double MaxZoom = 10.0;
        private const double ZoomStep = 1.1;

        private ScaleTransform scale = new ScaleTransform(1.0, 1.0);

        /// <summary>
        /// Creates a new <see cref="ZoomCanvas"/>
        /// </summary>
        public ZoomCanvas()
        {
            this.LayoutTransform = this.scale;
            this.Background = Brushes.Transparent;
        }

        /// <inheritdoc />
        protected override Size MeasureOverride(Size constraint)
        {
            base.MeasureOverride(constraint);

            double width = 0, height = 0;
            foreach (UIElement child in this.InternalChildren)
            {
                double left = GetLeft(child), top = GetTop(child);
                width = Math.Max(width, (double.IsNaN(left) ? 0 : left) + child.DesiredSize.Width);
                height = Math.Max(height, (double.IsNaN(top) ? 0 : top) + child.DesiredSize.Height);
            }
            return new Size(width, height);
        }

        /// <inheritdoc />
        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                double zoom = e.Delta > 0 ? this.Zoom * ZoomStep : this.Zoom / ZoomStep;
                this.Zoom = Math.Max(MinZoom, Math.Min(MaxZoom, zoom));
                e.Handled = true;
            }
            base.OnPreviewMouseWheel(e);
        }
    }
}
