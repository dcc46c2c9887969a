/*
 * A UserControl that spreads the items in Values evenly along its template's PART_Slider by
 * setting each IAxisSliderElement's Offset. Offsets are recomputed whenever Values changes, when
 * the template is applied and after every arrange pass, because they depend on the slider's
 * ActualWidth. Three commands ask the parent Control to insert on the Z axis. InsertAxisCommand
 * inserts at the index worked out from the mouse position when the slider's context menu opened.
 * The other two insert at the start and after the last item. TickCount is announced through
 * INotifyPropertyChanged because it is derived from Values.
 */
using SIMULTAN.Data.MultiValues;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SIMULTAN.UI.Controls.MultiValueControls
{
    public class MultiValueAxisSlider : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// A fixed label size of 100, so AxisLabelSizeHalf is 50.
        /// </summary>
        public double AxisLabelSize => 100;
        public double AxisLabelSizeHalf => AxisLabelSize / 2;

        public event PropertyChangedEventHandler PropertyChanged;

        public static readonly DependencyProperty ValuesProperty =
            DependencyProperty.Register("Values", typeof(IEnumerable<object>), typeof(MultiValueAxisSlider),
                new PropertyMetadata(null, Values_Changed));
        public IEnumerable<object> Values
        {
            get { return (IEnumerable<object>)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }

        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(MultiValueAxisSlider));
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// The number of gaps between items: 5 values give 4 and an empty Values gives -1. A null
        /// Values gives 1.
        /// </summary>
        public int TickCount
        {
            get { return Values != null ? Values.Count() - 1 : 1; }
        }
        public static readonly DependencyProperty ControlProperty =
            DependencyProperty.Register("Control", typeof(IAxisSliderParentControl), typeof(MultiValueAxisSlider),
                new PropertyMetadata(null));
        public IAxisSliderParentControl Control
        {
            get { return (IAxisSliderParentControl)GetValue(ControlProperty); }
            set { SetValue(ControlProperty, value); }
        }

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(MultiValueAxisSlider),
                new PropertyMetadata(false));
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public ICommand InsertAxisCommand { get; }
        public ICommand InsertBeforeCommand { get; }
        public ICommand InsertAfterCommand { get; }

        #region Implntation
        private Slider PART_Slider;

        /// <summary>
        /// Set only in PART_Slider_ContextMenuOpening and read by OnInsertAxisCommand. It stays 0
        /// until a context menu has opened.
        /// </summary>
        private int insertIndex;

        public MultiValueAxisSlider()
        {
            // The command parameter is ignored by all three commands.
            this.InsertAxisCommand = new LCommand((param) => { this.OnInsertAxisCommand(); });
            this.InsertBeforeCommand = new LCommand((param) => { this.OnInsertBeforeCommand(); });
            this.InsertAfterCommand = new LCommand((param) => { this.OnInsertAfterCommand(); });
        }

        private void OnInsertAxisCommand()
        {
            if (this.Control != null)
            {
                // Uses the index from the most recent context-menu opening, so the insert lands
                // where the user right-clicked.
                this.Control.InsertAxis(SimMultiValueField3D.Axis.Z, insertIndex);
            }
        }

        private void OnInsertBeforeCommand()
        {
            if (this.Control != null)
            {
                this.Control.InsertAxis(SimMultiValueField3D.Axis.Z, 0);
            }
        }

        private void OnInsertAfterCommand()
        {
            if (this.Control != null)
            {
                // Values.Count() as the index places the new entry after the current last item.
                this.Control.InsertAxis(SimMultiValueField3D.Axis.Z, this.Values.Count());
            }
        }

        /// <summary>
        /// Offsets depend on the item count, and TickCount's getter reads Values, so both are
        /// refreshed here.
        /// </summary>
        private static void Values_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MultiValueAxisSlider x)
            {
                x.UpdatePositions();
                x.NotifyPropertyChanged(nameof(x.TickCount));
            }
        }

        /// <summary>
        /// Runs after layout so UpdatePositions sees the slider's final ActualWidth.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            var result = base.ArrangeOverride(arrangeBounds);
            this.UpdatePositions();
            return result;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template is expected to contain a Slider named PART_Slider. The context-menu
            // handler records the insert position before the menu shows.
            this.PART_Slider = base.GetTemplateChild("PART_Slider") as Slider;

            this.PART_Slider.ContextMenuOpening += PART_Slider_ContextMenuOpening;

            this.UpdatePositions();
        }

        private void PART_Slider_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var track = this.PART_Slider.Template.FindName("PART_Track", this.PART_Slider) as System.Windows.Controls.Primitives.Track;
            if (track != null)
            {
                Point mousePos = Mouse.GetPosition(track);
                // Maps the click to the gap it falls in and inserts after that gap's left item.
                // Example: 5 values and a track width of 200 with the mouse at X=130 gives
                // 130/200*4 = 2.6, truncated to 2, plus 1 = 3. The new entry goes between items 2
                // and 3.
                insertIndex = (int)(mousePos.X / track.ActualWidth * (this.Values.Count() - 1)) + 1;
            }
        }

        private void UpdatePositions()
        {
            // Does nothing until both Values and the template slider exist. OnApplyTemplate and
            // ArrangeOverride call it again later.
            if (this.Values != null && this.PART_Slider != null)
            {
                int count = this.Values.Count();

                for (int i = 0; i < count; i++)
                {
                    // Items that are not IAxisSliderElement get no offset but still count toward
                    // the spacing.
                    var field = this.Values.ElementAt(i) as IAxisSliderElement;

                    if (field != null)
                    {
                        // Spreads items linearly over a span 10 units shorter than the slider.
                        // Example: 3 items and an ActualWidth of 210 give offsets 0, 100 and 200.
                        field.Offset = (i / (double)(count - 1)) * (this.PART_Slider.ActualWidth - 10.0);
                    }
                }
            }
        }

        protected void NotifyPropertyChanged(string prop)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }
        #endregion
    }
}
