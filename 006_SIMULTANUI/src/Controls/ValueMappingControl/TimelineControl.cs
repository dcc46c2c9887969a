/*
 * Lets the user step through the indices of an ITimelineData, from 0 to Count - 1, and shows the
 * header text of the first, last and current index. Current is the single shared position: the
 * buttons, the playback timer and mouse clicks or drags on the canvas all write it. Its change
 * callback then recomputes the button states and redraws the marker and tooltip. OnApplyTemplate
 * has to run before any interaction, because it fetches the named template parts, wires their
 * events and creates the timer that playback starts and stops. Playback advances Current once per
 * timer interval and pauses at the last index.
 */
using SIMULTAN.UI.Helper;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace SIMULTAN.UI.Controls.ValueMappingControl
{
    /// <summary>
    /// A timeline control with navigation buttons
    /// </summary>
    public class TimelineControl : Control
    {
        #region Dependency Properties

        /// <summary>Identifies the <see cref="TimelineData"/> dependency property. </summary>
        public static readonly DependencyProperty TimelineDataProperty =
            DependencyProperty.Register("TimelineData", typeof(ITimelineData), typeof(TimelineControl), new PropertyMetadata(null, TimelineData_Changed));

        /// <summary>
        /// The timeline data to display
        /// </summary>
        public ITimelineData TimelineData
        {
            get { return (ITimelineData)GetValue(TimelineDataProperty); }
            set { SetValue(TimelineDataProperty, value); }
        }


        /// <summary>Identifies the <see cref="Current"/> dependency property. </summary>
        public static readonly DependencyProperty CurrentProperty =
            DependencyProperty.Register("Current", typeof(int), typeof(TimelineControl), new PropertyMetadata(0, Current_Changed));

        /// <summary>
        /// The current position on the timeline
        /// </summary>
        public int Current
        {
            get { return (int)GetValue(CurrentProperty); }
            set { SetValue(CurrentProperty, value); }
        }

        #endregion

        #region Template components

        /// <summary>
        /// Named parts fetched from the control template in OnApplyTemplate, and null until then.
        /// UpdateCanvas returns early while timelineCanvas is null, and SetTimelineButtonState
        /// skips any button that is null.
        /// </summary>
        private Canvas timelineCanvas;
        private Border timelineMarker;
        private Grid timelineTooltipMarker;
        private TextBlock timelineTooltipText;
        private TextBlock minimumText;
        private TextBlock maximumText;
        private DoubleTextBox intervalText;
        private Button prevButton;
        private Button nextButton;
        private Button playButton;
        private Button toStartButton;
        private Button toEndButton;

        private Brush borderBrush;

        private FrameworkElement playPath;
        private FrameworkElement pausePath;

        #endregion

        /// <summary>
        /// True after the left button was pressed on the marker, until it is released or the
        /// pointer leaves the canvas; while true, mouse moves drag Current along.
        /// </summary>
        private bool isDragging = false;

        /// <summary>
        /// Set by Play and cleared by Pause. While it is true, the step buttons are disabled,
        /// dragging cannot start and each timer tick advances Current.
        /// </summary>
        private bool isPlaying = false;
        /// <summary>
        /// Created in OnApplyTemplate with a one-second interval; IntervalText_ValueChanged
        /// replaces the interval with the value the user types.
        /// </summary>
        private DispatcherTimer dispatcherTimer;

        #region Template

        /// <inheritdoc/>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Looked up in the application's resources, so FindResource throws if the key is not
            // defined there.
            borderBrush = (Brush)Application.Current.FindResource("DT_Brush_Border");

            //Load template parts
            timelineCanvas = this.GetTemplateChild("PART_Timeline_Canvas") as Canvas;
            timelineMarker = this.GetTemplateChild("PART_Timeline_Marker") as Border;
            timelineTooltipMarker = this.GetTemplateChild("PART_Timeline_TooltipMarker") as Grid;
            timelineTooltipText = this.GetTemplateChild("PART_Timeline_TooltipText") as TextBlock;
            minimumText = this.GetTemplateChild("PART_Timeline_MinValue") as TextBlock;
            maximumText = this.GetTemplateChild("PART_Timeline_MaxValue") as TextBlock;
            intervalText = this.GetTemplateChild("PART_Interval_TextBox") as DoubleTextBox;
            playButton = this.GetTemplateChild("PART_Button_Play") as Button;
            prevButton = this.GetTemplateChild("PART_Button_Previous") as Button;
            nextButton = this.GetTemplateChild("PART_Button_Next") as Button;
            toStartButton = this.GetTemplateChild("PART_Button_ToStart") as Button;
            toEndButton = this.GetTemplateChild("PART_Button_ToEnd") as Button;

            playPath = this.GetTemplateChild("PART_Path_Play") as FrameworkElement;
            pausePath = this.GetTemplateChild("PART_Path_Pause") as FrameworkElement;

            //Register events
            timelineMarker.MouseLeftButtonDown += TimelineMarker_MouseLeftButtonDown;
            timelineMarker.MouseLeftButtonUp += TimelineMarker_MouseLeftButtonUp;
            timelineCanvas.MouseMove += TimelineCanvas_MouseMove;
            timelineCanvas.MouseLeave += TimelineCanvas_MouseLeave;
            timelineCanvas.MouseLeftButtonUp += TimelineCanvas_MouseLeftButtonUp;
            prevButton.Click += PrevButton_Click;
            nextButton.Click += NextButton_Click;
            playButton.Click += PlayButton_Click;
            toStartButton.Click += ToStartButton_Click;
            toEndButton.Click += ToEndButton_Click;

            intervalText.ValueChanged += IntervalText_ValueChanged;

            //DispatcherTimer
            this.dispatcherTimer = new DispatcherTimer();
            // A new timer is created each time the template is applied; its ticks advance Current
            // only while isPlaying is true.
            this.dispatcherTimer.Tick += DispatcherTimer_Tick;
            this.dispatcherTimer.Interval = new TimeSpan(0, 0, 1);

            //Update canvas
            UpdateCanvas();
        }

        /// <summary>
        /// Stops playback when the data is swapped, then pulls Current back into range if it lies
        /// past the new last index. With Count 4 and Current 7, Current becomes 3; with Count 0 it
        /// becomes 0. That assignment raises Current_Changed, which redraws once, and the calls
        /// below redraw again with the final state, which also covers the case where Current did
        /// not change.
        /// </summary>
        private static void TimelineData_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var inst = (TimelineControl)d;
            if (inst.isPlaying) inst.Pause();
            if (inst.TimelineData != null && inst.Current > inst.TimelineData.Count - 1)
                inst.Current = Math.Max(0, inst.TimelineData.Count - 1);
            inst.SetTimelineButtonState();
            inst.UpdateCanvas();
        }

        /// <summary>
        /// Current is not coerced, so any int is stored; this callback only refreshes the button
        /// states and the drawing for the new value.
        /// </summary>
        private static void Current_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var inst = (TimelineControl)d;
            inst.SetTimelineButtonState();
            inst.UpdateCanvas();
        }

        /// <summary>
        /// Next, to-end and play are disabled at the last index, previous and to-start at index 0,
        /// and the four step buttons are also disabled during playback. Play stays enabled during
        /// playback so it can pause. When the final tick moves Current to the last index, play is
        /// disabled, and the following tick calls Pause. Without data every button is disabled.
        /// </summary>
        private void SetTimelineButtonState()
        {
            if (TimelineData != null)
            {
                if (prevButton != null) prevButton.IsEnabled = !isPlaying && Current != 0;
                if (toStartButton != null) toStartButton.IsEnabled = !isPlaying && Current != 0;
                if (nextButton != null) nextButton.IsEnabled = !isPlaying && Current != TimelineData.Count - 1;
                if (toEndButton != null) toEndButton.IsEnabled = !isPlaying && Current != TimelineData.Count - 1;
                if (playButton != null) playButton.IsEnabled = Current != TimelineData.Count - 1;
            }
            else
            {
                if (prevButton != null) prevButton.IsEnabled = false;
                if (toStartButton != null) toStartButton.IsEnabled = false;
                if (nextButton != null) nextButton.IsEnabled = false;
                if (toEndButton != null) toEndButton.IsEnabled = false;
                if (playButton != null) playButton.IsEnabled = false;
            }
        }

        #endregion

        #region Canvas

        /// <inheritdoc/>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // The marker and tooltip positions scale with the canvas width, so they are recomputed
            // whenever the size changes.
            UpdateCanvas();
        }

        /// <summary>
        /// Updates the size and position of the timeline bar elements
        /// </summary>
        private void UpdateCanvas()
        {
            // Until the template is applied, or while no data is set, nothing is drawn and the
            // previous texts and positions stay.
            if (timelineCanvas == null || TimelineData == null) return;

            //Set text
            var minValue = TimelineData.Count > 0 ? TimelineData.HeaderAt(0) : string.Empty;
            // With Count 0, all three texts become empty.
            var maxValue = TimelineData.Count > 0 ? TimelineData.HeaderAt(TimelineData.Count - 1) : string.Empty;
            // HeaderAt(Current) uses Current without a range check, so it relies on Current
            // staying within 0 to Count - 1.
            var curValue = TimelineData.Count > 0 ? TimelineData.HeaderAt(Current) : string.Empty;
            minimumText.Text = minValue;
            maximumText.Text = maxValue;
            timelineTooltipText.Text = curValue;
            // Forcing layout gives the text blocks their new ActualWidth before the margins are
            // derived from it.
            minimumText.UpdateLayout();
            maximumText.UpdateLayout();
            //Set margin
            var minMargin = Math.Max(0, 31 - 0.5 * minimumText.ActualWidth);
            var maxMargin = Math.Max(0, 31 - 0.5 * maximumText.ActualWidth);
            minimumText.Margin = new Thickness(minMargin, 5, 0, 0);
            maximumText.Margin = new Thickness(0, 5, maxMargin, 0);

            //Progress
            var progress = (double)Current / (TimelineData.Count - 1);
            // Current becomes a fraction of the last index, and that fraction is applied to the
            // width the marker can travel. With Count 5, Current 2, canvas 210 and marker 10,
            // progress is 0.5, maxWidth is 200 and the marker's left edge goes to 100.
            var maxWidth = timelineCanvas.ActualWidth - timelineMarker.ActualWidth;
            var markerX = progress * maxWidth;

            //X position of marker
            Canvas.SetLeft(timelineMarker, markerX);

            //Tooltip
            timelineTooltipMarker.UpdateLayout();
            // The tooltip is centred on the marker's centre and shifted right by 31; in the
            // example above, a 40-wide tooltip gives 100 + 31 - 20 + 5 = 116. It is then clamped
            // to the range from 0 to 62 + maxWidth minus its own width.
            var tooltipX = markerX + 31 - 0.5 * timelineTooltipMarker.ActualWidth + 0.5 * timelineMarker.ActualWidth;
            var minTooltipX = 0;
            var maxTooltipX = 62 + maxWidth - timelineTooltipMarker.ActualWidth;
            if (tooltipX < minTooltipX)
            {
                // When the tooltip is clamped at the left, column 0's maximum width is tied to
                // markerX so it grows with the marker position, and column 2 is left unbounded.
                // The right-hand clamp mirrors this, using column 2 and the distance to the right
                // end.
                timelineTooltipMarker.ColumnDefinitions[0].MaxWidth = 21 + markerX + 0.5 * timelineMarker.ActualWidth;
                timelineTooltipMarker.ColumnDefinitions[2].MaxWidth = double.PositiveInfinity;
                tooltipX = minTooltipX;
            }
            else if (tooltipX > maxTooltipX)
            {
                timelineTooltipMarker.ColumnDefinitions[0].MaxWidth = double.PositiveInfinity;
                timelineTooltipMarker.ColumnDefinitions[2].MaxWidth = 21 + (maxWidth - markerX) - 0.5 * timelineMarker.ActualWidth;
                tooltipX = maxTooltipX;
            }
            else
            {
                // Inside the range, neither column is limited.
                timelineTooltipMarker.ColumnDefinitions[0].MaxWidth = double.PositiveInfinity;
                timelineTooltipMarker.ColumnDefinitions[2].MaxWidth = double.PositiveInfinity;
            }
            Canvas.SetLeft(timelineTooltipMarker, tooltipX);
        }

        #endregion

        #region Interval

        /// <summary>
        /// Values are seconds in the range 0.1 to 30. An out-of-range value is overwritten with the
        /// nearest bound, and the timer keeps its interval in that call. An accepted value is
        /// converted to 100-nanosecond ticks, so 0.5 becomes 5,000,000 ticks. Play disables the box
        /// during playback.
        /// </summary>
        private void IntervalText_ValueChanged(object sender, DTTextBoxBase<double, DoubleComparer>.ValueChangedEventArgs e)
        {
            var val = intervalText.Value;
            if (val < 0.1) intervalText.Value = 0.1;
            else if (val > 30) intervalText.Value = 30;
            else this.dispatcherTimer.Interval = new TimeSpan((long)(val * 10000000));
        }

        #endregion

        #region Controls

        #region Dispatcher

        /// <summary>
        /// Advances one index per interval. Once Current is already at the last index, the next
        /// tick pauses instead, so playback stops one interval after reaching the end.
        /// </summary>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (isPlaying)
            {
                if (Current < TimelineData.Count - 1)
                    Current++;
                else
                    Pause();
            }
        }

        #endregion

        #region Play/Pause

        /// <summary>
        /// isPlaying must be set before SetTimelineButtonState so that the step buttons are
        /// disabled. The play icon is swapped for the pause icon and the interval box is locked
        /// before the timer starts.
        /// </summary>
        private void Play()
        {
            isPlaying = true;
            playPath.Visibility = Visibility.Hidden;
            pausePath.Visibility = Visibility.Visible;
            playButton.ToolTip = Lang.SP_TIMELINE_PAUSE_TOOLTIP;
            intervalText.IsEnabled = false;

            SetTimelineButtonState();
            dispatcherTimer.Start();
        }

        /// <summary>
        /// Reverses Play in the same order and stops the timer. It is also called when the data
        /// changes and when playback reaches the end.
        /// </summary>
        private void Pause()
        {
            isPlaying = false;
            playPath.Visibility = Visibility.Visible;
            pausePath.Visibility = Visibility.Hidden;
            playButton.ToolTip = Lang.SP_TIMELINE_PLAY_TOOLTIP;
            intervalText.IsEnabled = true;

            SetTimelineButtonState();
            dispatcherTimer.Stop();
        }

        private void PlayButton_Click(object sender, RoutedEventArgs e)
        {
            if (isPlaying)
                Pause();
            else
                Play();
        }

        #endregion

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            // There is no bounds check here; SetTimelineButtonState disables this button at the
            // last index and during playback.
            Current++;
        }

        private void PrevButton_Click(object sender, RoutedEventArgs e)
        {
            Current--;
        }

        private void ToEndButton_Click(object sender, RoutedEventArgs e)
        {
            Current = TimelineData.Count - 1;
        }

        private void ToStartButton_Click(object sender, RoutedEventArgs e)
        {
            Current = 0;
        }

        #endregion

        #region Marker Dragging

        /// <summary>
        /// A press on the marker starts a drag unless playback is running; the press is marked
        /// handled either way.
        /// </summary>
        private void TimelineMarker_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!isPlaying) this.isDragging = true;
            e.Handled = true;
        }

        private void TimelineMarker_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.isDragging = false;
        }

        /// <summary>
        /// Leaving the canvas ends a drag, so the marker does not follow the pointer back in
        /// without a new press.
        /// </summary>
        private void TimelineCanvas_MouseLeave(object sender, MouseEventArgs e)
        {
            this.isDragging = false;
        }

        /// <summary>
        /// A release on the canvas without a drag counts as a click and jumps Current to the
        /// pointer position; the flag is cleared in both cases.
        /// </summary>
        private void TimelineCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!isDragging) MoveMarker();
            isDragging = false;
        }

        private void TimelineCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDragging) MoveMarker();
        }

        /// <summary>
        /// Converts the pointer's x position on the canvas into the nearest index. x is clamped so
        /// the marker stays fully inside the canvas, turned into the marker's left edge, divided by
        /// the travel width and scaled by the last index. With canvas 210, marker 10 and Count 5, x
        /// 105 gives 100 / 200 = 0.5 and Current 2; x 3 is clamped to 5, giving index 0. Math.Round
        /// rounds halves to even, so 2.5 becomes 2.
        /// </summary>
        private void MoveMarker()
        {
            if (TimelineData != null)
            {
                var pos = Mouse.GetPosition(timelineCanvas);

                var halfMarkerWidth = timelineMarker.ActualWidth * 0.5;
                var markerX = Math.Min(Math.Max(halfMarkerWidth, pos.X), timelineCanvas.ActualWidth - halfMarkerWidth) - halfMarkerWidth;
                var prog = markerX / (timelineCanvas.ActualWidth - timelineMarker.ActualWidth);

                Current = (int)Math.Round(prog * (TimelineData.Count - 1));
            }
            else Current = 0;

        }

        #endregion
    }
}
