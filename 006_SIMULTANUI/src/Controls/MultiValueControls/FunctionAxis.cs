using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SIMULTAN.UI.Controls.MultiValueControls
{
    /// <summary>
    /// An Axis for a FunctionPlot
    /// </summary>
    public class FunctionAxis : Canvas
    {
        #region Dependency Properties

        /// <summary>
        /// Brush of the Axis lines
        /// </summary>
        public static readonly DependencyProperty LineBrushProperty = DependencyProperty.Register(nameof(LineBrush), typeof(Brush), typeof(FunctionAxis));

        /// <summary>
        /// Determines if the axis texts should be shown
        /// </summary>
        public static readonly DependencyProperty ShowTextProperty = DependencyProperty.Register(nameof(ShowText), typeof(bool), typeof(FunctionAxis), new PropertyMetadata(false));

        /// <summary>
        /// Foreground brush for the Text
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register(nameof(Foreground), typeof(Brush), typeof(FunctionAxis));

        /// <summary>
        /// Minimum value of the Axis
        /// </summary>
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(FunctionAxis), new PropertyMetadata(double.NaN, Range_Changed));

        /// <summary>
        /// Maximum value of the Axis
        /// </summary>
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(FunctionAxis), new PropertyMetadata(double.NaN, Range_Changed));

        /// <summary>
        /// Flag that determines if the vertical data should be rendered
        /// </summary>
        public static readonly DependencyProperty ShowVerticalProperty = DependencyProperty.Register(nameof(ShowVertical), typeof(bool), typeof(FunctionAxis), new PropertyMetadata(false));

        /// <summary>
        /// Flag that determines if the horizontal data should be rendered
        /// </summary>
        public static readonly DependencyProperty ShowHorizontalProperty = DependencyProperty.Register(nameof(ShowHorizontal), typeof(bool), typeof(FunctionAxis), new PropertyMetadata(false));

        /// <inheritdoc cref="LineBrushProperty"/>
        public Brush LineBrush
        {
            get { return (Brush)GetValue(LineBrushProperty); }
            set { SetValue(LineBrushProperty, value); }
        }

        /// <inheritdoc cref="ForegroundProperty"/>
        public Brush Foreground
        {
            get { return (Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        /// <inheritdoc cref="MinimumProperty"/>
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <inheritdoc cref="MaximumProperty"/>
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <inheritdoc cref="ShowTextProperty"/>
        public bool ShowText
        {
            get { return (bool)GetValue(ShowTextProperty); }
            set { SetValue(ShowTextProperty, value); }
        }

        /// <inheritdoc cref="ShowVerticalProperty"/>
        public bool ShowVertical
        {
            get { return (bool)GetValue(ShowVerticalProperty); }
            set { SetValue(ShowVerticalProperty, value); }
        }

        /// <inheritdoc cref="ShowHorizontalProperty"/>
        public bool ShowHorizontal
        {
            get { return (bool)GetValue(ShowHorizontalProperty); }
            set { SetValue(ShowHorizontalProperty, value); }
        }

        #endregion

        /// <summary>
        /// The minimum pixel count between two lines. The axis will be resized to try to fit this requirement
        /// </summary>
        private double MinimumCellSize { get { return 100; } }

        /// <summary>
        /// The (minimum) border that all axis texts will have to the right
        /// </summary>
        public static double LastCellSize { get { return 50; } }

        /// <summary>
        /// Creates a Function Axis
        /// </summary>
        public FunctionAxis()
        {
            // Aliased edges keep the 1-pixel grid lines sharp instead of spreading them over two
            // pixels.
            this.SetValue(RenderOptions.EdgeModeProperty, EdgeMode.Aliased);
        }

        /// <inheritdoc />
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // Vertical Lines
            if (ShowVertical)
            {
                // For example, width 850 leaves 800 usable pixels. 1, 2, 4 and 8 are tried, 8
                // gives 100 and stops, so 4 divisions of 200 pixels each.
                int divisions = MinimumDivisions(this.ActualWidth);

                // The rightmost LastCellSize pixels are reserved so the last label fits. The lines
                // span only the rest.
                double step_pixels = (this.ActualWidth - LastCellSize) / divisions;
                // Labels run from Minimum in equal value steps. With the NaN defaults every label
                // shows NaN, and Maximum below Minimum gives descending labels.
                double step_values = (this.Maximum - this.Minimum) / divisions;

                var pen = new Pen(LineBrush, 1.0);
                for (int i = 0; i <= divisions; i++)
                {
                    drawingContext.DrawLine(pen, new Point(1.0 + i * step_pixels, 0), new Point(1.0 + i * step_pixels, this.ActualHeight));

                    if (ShowText)
                    {
                        // Two decimals, formatted with the localization culture.
                        FormattedText text = new FormattedText(String.Format("{0:f2}", Minimum + i * step_values), SIMULTAN.UI.Localize.LocalizationProvider.Instance.Culture,
                                                               FlowDirection.LeftToRight, new Typeface(System.Drawing.SystemFonts.DefaultFont.SystemFontName), 12, this.Foreground, VisualTreeHelper.GetDpi(this).PixelsPerDip);
                        // Caps the label at MinimumCellSize so a long value wraps instead of
                        // running into the next label.
                        text.MaxTextWidth = MinimumCellSize;

                        // The label sits at the bottom edge, 3 pixels right of its line.
                        drawingContext.DrawText(text, new Point(i * step_pixels + 3, this.ActualHeight - text.Height));
                    }
                }
            }

            // Horizontal lines
            if (ShowHorizontal)
            {
                int divisions = MinimumDivisions(this.ActualHeight);

                double step_pixels = (this.ActualHeight - LastCellSize) / divisions;
                double step_values = (this.Maximum - this.Minimum) / divisions;

                var pen = new Pen(LineBrush, 1.0);
                for (int i = 0; i <= divisions; i++)
                {
                    // Y counts up from the bottom, so Minimum is at the bottom and the top
                    // LastCellSize pixels stay free. For example, height 450 gives 2 divisions of
                    // 200, with lines at 450, 250 and 50.
                    double yPos = this.ActualHeight - i * step_pixels;
                    drawingContext.DrawLine(pen, new Point(0, yPos), new Point(this.ActualWidth, yPos));

                    if (ShowText)
                    {
                        FormattedText text = new FormattedText(String.Format("{0:f2}", Minimum + i * step_values), SIMULTAN.UI.Localize.LocalizationProvider.Instance.Culture,
                                                               FlowDirection.LeftToRight, new Typeface(System.Drawing.SystemFonts.DefaultFont.SystemFontName), 12, this.Foreground, VisualTreeHelper.GetDpi(this).PixelsPerDip);
                        text.MaxTextWidth = MinimumCellSize;

                        // The label sits 2 pixels above its line.
                        drawingContext.DrawText(text, new Point(3, yPos - 2.0 - text.Height));
                    }
                }
            }
        }

        /// <summary>
        /// The minimum divisions in the axis (when the grid is not resized)
        /// </summary>
        /// <param name="size">The extent of the axis in pixels</param>
        private int MinimumDivisions(double size)
        {
            // Doubles the count until cells are 100 pixels or less, then backs off one step. The
            // result is a power of two with cells over 100 and at most 200 pixels. An extent of
            // 150 or less gives 1.
            int divisions = 1;
            while ((size - LastCellSize) / divisions > MinimumCellSize)
            {
                divisions *= 2;
            }
            divisions = Math.Max(1, divisions / 2);
            return divisions;
        }

        #region DependencyProperty Callbacks

        /// <summary>
        /// A range change alters every label, so the axis is redrawn.
        /// </summary>
        private static void Range_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as FunctionAxis).InvalidateVisual();
        }

        #endregion
    }
}
