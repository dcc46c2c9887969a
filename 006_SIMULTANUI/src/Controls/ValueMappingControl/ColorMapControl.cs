/*
 * Draws a color map's markers as a horizontal bar whose left edge is the lowest marker value and
 * right edge the highest. The marker collection is a dependency property. Its change callback
 * moves the collection and per-marker event handlers from the old collection to the new one.
 * Added, removed or edited markers then force a redraw, not just replacing the whole collection.
 * OnRender sorts a copy of the markers by value on every pass and paints either one gradient brush
 * or one solid rectangle per interval between neighbouring markers.
 */
using SIMULTAN.Data.ValueMappings;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SIMULTAN.UI.Controls.ValueMappingControl
{
    /// <summary>
    /// Shows the color markers of a color map as a bar from the lowest to the highest marker value: blended between
    /// the markers (<see cref="Mode.Gradient"/>) or in steps that start at each marker (<see cref="Mode.Threshold"/>)
    /// </summary>
    public class ColorMapControl : Control
    {
        /// <summary>
        /// How the colors between the markers are drawn
        /// </summary>
        public enum Mode
        {
            /// <summary>
            /// Each marker's color holds until the next marker
            /// </summary>
            Threshold,
            /// <summary>
            /// The colors blend from marker to marker
            /// </summary>
            Gradient,
        }

        /// <summary>
        /// How the colors between the markers are drawn
        /// </summary>
        public Mode MarkerMode
        {
            get { return (Mode)GetValue(MarkerModeProperty); }
            set { SetValue(MarkerModeProperty, value); }
        }
        /// <summary>
        /// Dependency property for <see cref="MarkerMode"/>
        /// </summary>
        public static readonly DependencyProperty MarkerModeProperty =
            DependencyProperty.Register(nameof(MarkerMode), typeof(Mode), typeof(ColorMapControl),
                new FrameworkPropertyMetadata(Mode.Threshold, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The color markers
        /// </summary>
        public ObservableCollection<SimColorMarker> ColorMarkers
        {
            get { return (ObservableCollection<SimColorMarker>)GetValue(ColorMarkersProperty); }
            set { SetValue(ColorMarkersProperty, value); }
        }
        /// <summary>
        /// Dependency property for <see cref="ColorMarkers"/>
        /// </summary>
        public static readonly DependencyProperty ColorMarkersProperty =
            DependencyProperty.Register(nameof(ColorMarkers), typeof(ObservableCollection<SimColorMarker>), typeof(ColorMapControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender,
                    (d, e) => ((ColorMapControl)d).OnColorMarkersChanged(e.OldValue as ObservableCollection<SimColorMarker>, e.NewValue as ObservableCollection<SimColorMarker>)));

        /// <summary>
        /// Creates a new <see cref="ColorMapControl"/>
        /// </summary>
        public ColorMapControl()
        {
            // Keeps the bar at least 20 high even when the layout offers no height.
            this.MinHeight = 20;
        }

        /// <summary>
        /// AffectsRender only redraws when the collection itself is replaced, so this keeps
        /// handlers on the current collection and its markers. Unhooking the old ones stops a
        /// discarded collection from still invalidating this control.
        /// </summary>
        private void OnColorMarkersChanged(ObservableCollection<SimColorMarker> oldMarkers, ObservableCollection<SimColorMarker> newMarkers)
        {
            if (oldMarkers != null)
            {
                oldMarkers.CollectionChanged -= Markers_CollectionChanged;
                foreach (var marker in oldMarkers)
                    marker.PropertyChanged -= Marker_PropertyChanged;
            }
            if (newMarkers != null)
            {
                newMarkers.CollectionChanged += Markers_CollectionChanged;
                foreach (var marker in newMarkers)
                    marker.PropertyChanged += Marker_PropertyChanged;
            }
        }

        /// <summary>
        /// Moves the property handler from removed markers to added ones, then redraws because
        /// order, count or range may have changed.
        /// </summary>
        private void Markers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (SimColorMarker marker in e.OldItems)
                    marker.PropertyChanged -= Marker_PropertyChanged;
            if (e.NewItems != null)
                foreach (SimColorMarker marker in e.NewItems)
                    marker.PropertyChanged += Marker_PropertyChanged;
            InvalidateVisual();
        }

        /// <summary>
        /// Any property change of a marker, such as its value or color, may move a boundary or
        /// recolor a segment.
        /// </summary>
        private void Marker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        /// <inheritdoc />
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // Sorts a copy so the bound collection keeps its order. Positions below assume
            // ascending values.
            var markers = this.ColorMarkers?.OrderBy(x => x.Value).ToList();
            if (markers == null || markers.Count == 0 || this.ActualWidth <= 0)
                return;

            double min = markers.First().Value, max = markers.Last().Value;
            double range = max - min;
            var rect = new Rect(0, 0, this.ActualWidth, this.ActualHeight);

            // Since the list is sorted, range can only be zero when all values are equal; one
            // color then fills the bar and avoids dividing by zero below.
            if (range <= 0 || markers.Count == 1)
            {
                drawingContext.DrawRectangle(new SolidColorBrush(ToColor(markers.First().Color)), null, rect);
                return;
            }

            if (this.MarkerMode == Mode.Gradient)
            {
                // Offsets map values onto 0 to 1: markers at 2, 4 and 10 give range 8 and offsets
                // 0, 0.25 and 1. An angle of 0 runs the gradient left to right.
                var stops = new GradientStopCollection(markers.Select(x => new GradientStop(ToColor(x.Color), (x.Value - min) / range)));
                drawingContext.DrawRectangle(new LinearGradientBrush(stops, 0.0), null, rect);
            }
            else
            {
                // Each marker's color spans up to the next marker, so the last marker only marks
                // the right end. With values 0, 5 and 10 at width 200, the bands cover 0 to 100
                // and 100 to 200.
                for (int i = 0; i < markers.Count - 1; i++)
                {
                    double left = (markers[i].Value - min) / range * rect.Width;
                    double right = (markers[i + 1].Value - min) / range * rect.Width;
                    drawingContext.DrawRectangle(new SolidColorBrush(ToColor(markers[i].Color)), null,
                        new Rect(left, 0, right - left, rect.Height));
                }
            }
        }

        private static Color ToColor(SIMULTAN.Data.SimMath.SimColor color)
        {
            // Copies the alpha, red, green and blue channels one to one into a WPF color.
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}
