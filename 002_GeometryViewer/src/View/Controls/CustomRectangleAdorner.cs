using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace GeometryViewer.View.Controls
{
    /// <summary>
    /// Adorner which draws a rectangle over the adorned element with two pens on top of each other: a solid one and one with
    /// a <see cref="DashStyle2"/> (for example a dashed selection rectangle on a light background line)
    /// </summary>
    public class CustomRectangleAdorner : Adorner
    {
        /// <summary>
        /// The rectangle in coordinates of the adorned element
        /// </summary>
        public Rect Rectangle { get; set; }
        /// <summary>
        /// The dash style of the second pen
        /// </summary>
        public DashStyle DashStyle2 { get; set; }

        private Color color1;
        private Color color2;
        private double thickness1;
        private double thickness2;
        private double fillOpacity;

        /// <summary>
        /// Initializes a new instance of the CustomRectangleAdorner class
        /// </summary>
        /// <param name="adornedElement">The element the rectangle is drawn over</param>
        /// <param name="rectangle">The rectangle in coordinates of the adorned element</param>
        /// <param name="color1">Color of the first (solid) pen and of the fill</param>
        /// <param name="color2">Color of the second pen</param>
        /// <param name="thickness1">Thickness of the first pen</param>
        /// <param name="thickness2">Thickness of the second pen</param>
        /// <param name="fillOpacity">Opacity of the fill (0 draws no fill)</param>
        /// <param name="dashStyle2">The dash style of the second pen</param>
        public CustomRectangleAdorner(UIElement adornedElement, Rect rectangle, Color color1, Color color2,
            double thickness1, double thickness2, double fillOpacity, DashStyle dashStyle2)
            : base(adornedElement)
        {
            this.Rectangle = rectangle;
            this.color1 = color1;
            this.color2 = color2;
            this.thickness1 = thickness1;
            this.thickness2 = thickness2;
            this.fillOpacity = fillOpacity;
            this.DashStyle2 = dashStyle2;
            this.IsHitTestVisible = false;
        }

        /// <inheritdoc />
        protected override void OnRender(DrawingContext drawingContext)
        {
            var fill = new SolidColorBrush(color1) { Opacity = fillOpacity };
            drawingContext.DrawRectangle(fill, new Pen(new SolidColorBrush(color1), thickness1), Rectangle);
            drawingContext.DrawRectangle(null, new Pen(new SolidColorBrush(color2), thickness2) { DashStyle = DashStyle2 }, Rectangle);
        }
    }
}
