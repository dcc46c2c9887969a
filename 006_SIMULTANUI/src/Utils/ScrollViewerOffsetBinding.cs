using System;
using System.Windows;
using System.Windows.Controls;

namespace SIMULTAN.UI.Utils
{
    /// <summary>
    /// Attached properties that make the scroll offsets of a <see cref="ScrollViewer"/> bindable:
    /// setting them scrolls, scrolling sets them
    /// </summary>
    public class ScrollViewerOffsetBinding
    {
        /// <summary>
        /// The vertical offset of the scroll viewer
        /// </summary>
        public static readonly DependencyProperty VerticalOffsetProperty =
            DependencyProperty.RegisterAttached("VerticalOffset", typeof(double), typeof(ScrollViewerOffsetBinding),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnVerticalOffsetChanged));

        /// <summary>
        /// Returns the vertical offset
        /// </summary>
        /// <param name="depObj">The scroll viewer</param>
        /// <returns>The vertical offset</returns>
        public static double GetVerticalOffset(DependencyObject depObj)
        {
            return (double)depObj.GetValue(VerticalOffsetProperty);
        }
        /// <summary>
        /// Sets the vertical offset
        /// </summary>
        /// <param name="depObj">The scroll viewer</param>
        /// <param name="value">The new offset</param>
        public static void SetVerticalOffset(DependencyObject depObj, double value)
        {
            depObj.SetValue(VerticalOffsetProperty, value);
        }

        /// <summary>
        /// The horizontal offset of the scroll viewer
        /// </summary>
        public static readonly DependencyProperty HorizontalOffsetProperty =
            DependencyProperty.RegisterAttached("HorizontalOffset", typeof(double), typeof(ScrollViewerOffsetBinding),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnHorizontalOffsetChanged));

        /// <summary>
        /// Returns the horizontal offset
        /// </summary>
        /// <param name="depObj">The scroll viewer</param>
        /// <returns>The horizontal offset</returns>
        public static double GetHorizontalOffset(DependencyObject depObj)
        {
            return (double)depObj.GetValue(HorizontalOffsetProperty);
        }
        /// <summary>
        /// Sets the horizontal offset
        /// </summary>
        /// <param name="depObj">The scroll viewer</param>
        /// <param name="value">The new offset</param>
        public static void SetHorizontalOffset(DependencyObject depObj, double value)
        {
            depObj.SetValue(HorizontalOffsetProperty, value);
        }

        private static readonly DependencyProperty IsHookedProperty =
            DependencyProperty.RegisterAttached("IsHooked", typeof(bool), typeof(ScrollViewerOffsetBinding), new PropertyMetadata(false));

        private static void OnVerticalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ScrollViewer sv)
            {
                Hook(sv);
                if (sv.VerticalOffset != (double)e.NewValue)
                    sv.ScrollToVerticalOffset((double)e.NewValue);
            }
        }

        private static void OnHorizontalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ScrollViewer sv)
            {
                Hook(sv);
                if (sv.HorizontalOffset != (double)e.NewValue)
                    sv.ScrollToHorizontalOffset((double)e.NewValue);
            }
        }

        private static void Hook(ScrollViewer sv)
        {
            if (!(bool)sv.GetValue(IsHookedProperty))
            {
                sv.SetValue(IsHookedProperty, true);
                sv.ScrollChanged += (s, e) =>
                {
                    SetVerticalOffset(sv, sv.VerticalOffset);
                    SetHorizontalOffset(sv, sv.HorizontalOffset);
                };
            }
        }
    }
}
