/*
 * Draws a red crosshair over the canvas at (X, Y) and labels it with ValuePointerValue. The
 * horizontal and vertical lines span the full width and height. The three properties default to
 * NaN and share Prop_Changed, so any change triggers a new OnRender.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SIMULTAN.UI.Controls.MultiValueControls
{
    public class FunctionValuePointerCanvas : Canvas
    {
        public static readonly DependencyProperty XProperty =
            DependencyProperty.Register("X", typeof(double), typeof(FunctionValuePointerCanvas), new PropertyMetadata(double.NaN, Prop_Changed));
        public double X
        {
            get { return (double)GetValue(XProperty); }
            set { SetValue(XProperty, value); }
        }

        public static readonly DependencyProperty YProperty =
            DependencyProperty.Register("Y", typeof(double), typeof(FunctionValuePointerCanvas), new PropertyMetadata(double.NaN, Prop_Changed));
        public double Y
        {
            get { return (double)GetValue(YProperty); }
            set { SetValue(YProperty, value); }
        }

        public static readonly DependencyProperty ValuePointerValueProperty =
            DependencyProperty.Register("ValuePointerValue", typeof(double), typeof(FunctionValuePointerCanvas), new PropertyMetadata(double.NaN, Prop_Changed));
        public double ValuePointerValue
        {
            get { return (double)GetValue(ValuePointerValueProperty); }
            set { SetValue(ValuePointerValueProperty, value); }
        }

        public FunctionValuePointerCanvas()
        {
            // Aliased edges keep the 1-unit red lines from being smoothed across two pixel rows or
            // columns.
            SetValue(RenderOptions.EdgeModeProperty, EdgeMode.Aliased);
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            var pen = new Pen(Brushes.Red, 1.0);
            dc.DrawLine(pen, new Point(X, 0), new Point(X, ActualHeight));
            dc.DrawLine(pen, new Point(0, Y), new Point(ActualWidth, Y));

            // Invariant culture with "f3" means 1.5 always renders as "1.500", with a dot,
            // whatever the system locale. PixelsPerDip comes from this element's current DPI.
            var ft = new FormattedText(string.Format(CultureInfo.InvariantCulture, "{0:f3}", ValuePointerValue), CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                new Typeface(System.Drawing.SystemFonts.DefaultFont.SystemFontName), 12, Brushes.Red,
                VisualTreeHelper.GetDpi(this).PixelsPerDip);

            // The label's bottom edge sits on Y, then shifts 2 right and 2 up. Example: X=40, Y=30
            // and a text height of 16 give an origin of (42, 12), above and to the right of the
            // crossing point.
            dc.DrawText(ft, new Point(X, Y - ft.Height) + new Vector(2, -2));
        }

        /// <summary>
        /// Invalidating the visual makes WPF call OnRender again with the new X, Y or value.
        /// </summary>
        private static void Prop_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FunctionValuePointerCanvas x)
                x.InvalidateVisual();
        }
    }
}
