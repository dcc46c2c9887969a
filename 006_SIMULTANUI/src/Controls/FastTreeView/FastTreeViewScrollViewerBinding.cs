/*
 * Attached VerticalOffset and HorizontalOffset properties that keep a FastTreeView's value in step
 * with the scroll position of the ScrollViewer inside it. A change first locates the ScrollViewer,
 * either from a private attached cache or by searching the visual tree. If the template is not
 * laid out yet, the handler waits for LayoutUpdated and retries. It then needs the matching
 * ScrollBar: when that is not cached yet, it waits for the ScrollViewer's layout and calls
 * GetScrollBarsForScrollViewer. That method caches both bars and hooks their ValueChanged events
 * so that user scrolling writes back into the attached values. Once the bar is known, the change
 * scrolls directly and queues a correction when the value lies outside the bar's range.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using SIMULTAN.UI.Utils;

namespace SIMULTAN.UI.Controls.FastTreeView
{
    public class FastTreeViewScrollViewerBinding
    {
        //Bind this to the VerticalOffset of the containing ScrollViewer
        public static readonly DependencyProperty VerticalOffsetProperty =
                DependencyProperty.RegisterAttached("VerticalOffset", typeof(double), typeof(FastTreeViewScrollViewerBinding),
                        new PropertyMetadata(Double.PositiveInfinity, OnVerticalOffsetPropertyChanged));

        /// <summary>
        /// Returns PositiveInfinity when the value was never set.
        /// </summary>
        public static double GetVerticalOffset(DependencyObject depObj)
        {
            return (double)depObj.GetValue(VerticalOffsetProperty);
        }

        public static void SetVerticalOffset(DependencyObject depObj, double value)
        {
            depObj.SetValue(VerticalOffsetProperty, value);
        }

        /// <summary>
        /// Caches the vertical bar on the FastTreeView. While it is null, offset changes do not
        /// scroll but trigger a search for the bars.
        /// </summary>
        private static readonly DependencyProperty VerticalScrollBarProperty =
                DependencyProperty.RegisterAttached("VerticalScrollBar", typeof(ScrollBar), typeof(FastTreeViewScrollViewerBinding),
                        new PropertyMetadata(null));



        //Bind this to the HorizontalOffset of the containing ScrollViewer
        public static readonly DependencyProperty HorizontalOffsetProperty =
                DependencyProperty.RegisterAttached("HorizontalOffset", typeof(double), typeof(FastTreeViewScrollViewerBinding),
                        new PropertyMetadata(Double.PositiveInfinity, OnHorizontalOffsetPropertyChanged));

        public static double GetHorizontalOffset(DependencyObject depObj)
        {
            return (double)depObj.GetValue(HorizontalOffsetProperty);
        }

        public static void SetHorizontalOffset(DependencyObject depObj, double value)
        {
            depObj.SetValue(HorizontalOffsetProperty, value);
        }

        private static readonly DependencyProperty HorizontalScrollBarProperty =
                DependencyProperty.RegisterAttached("HorizontalScrollBar", typeof(ScrollBar), typeof(FastTreeViewScrollViewerBinding),
                        new PropertyMetadata(null));



        #region Events
        /// <summary>
        /// Runs on every change of the attached VerticalOffset, and again from the one-shot layout
        /// handler.
        /// </summary>
        private static void OnVerticalOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a FastTreeView target is acted on. On any other element the value is stored but
            // has no effect.
            var ftv = d as FastTreeView;
            if (ftv != null)
            {
                var sv = ftv.GetValue(ScrollViewerProperty) as ScrollViewer;
                if (sv == null)
                {
                    // Finds nothing before the template is applied, so the work is postponed to
                    // the first layout.
                    sv = XamlUtils.FindChild<ScrollViewer>(ftv, null);
                    if (sv == null)
                    {
                        // A one-shot handler that removes itself, caches whatever it finds, and
                        // re-runs this callback with the same arguments. If the ScrollViewer is
                        // still missing, that run subscribes again, so the search repeats on each
                        // layout until one appears.
                        EventHandler findScrollViewer = null;
                        findScrollViewer = (o, ea) =>
                        {
                            var scrollViewer = XamlUtils.FindChild<ScrollViewer>(ftv, null);
                            ftv.SetValue(ScrollViewerProperty, scrollViewer);
                            ftv.LayoutUpdated -= findScrollViewer;

                            OnVerticalOffsetPropertyChanged(ftv, e);
                        };
                        ftv.LayoutUpdated += findScrollViewer;
                    }
                    else
                        ftv.SetValue(ScrollViewerProperty, sv);
                }

                // In the postponed case sv is still null here, so this call does nothing and the
                // retried call does the scrolling.
                if (sv != null)
                {
                    //No need to subscribe to the ScrollChange as two-way binding is used
                    var bar = (ftv.GetValue(VerticalScrollBarProperty)) as ScrollBar;
                    if (bar != null)
                    {
                        // Applied first, then compared with the bar's range. For example, with
                        // Maximum 200 and a new value of 350, the view scrolls to 350 and a
                        // dispatcher callback then writes 200 into the scroll viewer's own
                        // attached VerticalOffset.
                        sv.ScrollToVerticalOffset((double)e.NewValue);

                        //redo scrolling if the new offset exceeds the borders (adding of new entries is asynchronous)
                        if (bar.Minimum > (double)e.NewValue)
                        {
                            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { FastTreeViewScrollViewerBinding.SetVerticalOffset(sv, bar.Minimum); }));
                        }
                        else if (bar.Maximum < (double)e.NewValue)
                        {
                            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { FastTreeViewScrollViewerBinding.SetVerticalOffset(sv, bar.Maximum); }));
                        }
                    }
                    else
                    {
                        // The bars are not cached yet, so this change is not applied here. After
                        // the next layout of the scroll viewer, GetScrollBarsForScrollViewer
                        // caches the bars and scrolls to the offsets ScrollViewerOffsetBinding
                        // holds for the scroll viewer.
                        EventHandler findScrollBars = null;
                        findScrollBars = (o, ea) =>
                        {
                            FastTreeViewScrollViewerBinding.GetScrollBarsForScrollViewer(sv, ftv);
                            sv.LayoutUpdated -= findScrollBars;
                        };
                        sv.LayoutUpdated += findScrollBars;
                    }
                }
            }
        }

        /// <summary>
        /// The horizontal counterpart of OnVerticalOffsetPropertyChanged, with the same scroll
        /// viewer search, bar search and range correction, using the horizontal bar and offset.
        /// </summary>
        private static void OnHorizontalOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ftv = d as FastTreeView;
            if (ftv != null)
            {
                var sv = ftv.GetValue(ScrollViewerProperty) as ScrollViewer;
                if (sv == null)
                {
                    sv = XamlUtils.FindChild<ScrollViewer>(ftv, null);
                    if (sv == null)
                    {
                        EventHandler findScrollViewer = null;
                        findScrollViewer = (o, ea) =>
                        {
                            var scrollViewer = XamlUtils.FindChild<ScrollViewer>(ftv, null);
                            ftv.SetValue(ScrollViewerProperty, scrollViewer);
                            ftv.LayoutUpdated -= findScrollViewer;

                            OnHorizontalOffsetPropertyChanged(ftv, e);
                        };
                        ftv.LayoutUpdated += findScrollViewer;
                    }
                    else
                        ftv.SetValue(ScrollViewerProperty, sv);
                }

                if (sv != null)
                {
                    var bar = (ftv.GetValue(HorizontalScrollBarProperty)) as ScrollBar;
                    if (bar != null)
                    {
                        sv.ScrollToHorizontalOffset((double)e.NewValue);

                        //redo scrolling if the new offset exceeds the borders (adding of new entries is asynchronous)
                        if (bar.Minimum > (double)e.NewValue)
                        {
                            // Queued writes of the bar's range ends, mirroring the vertical case.
                            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { FastTreeViewScrollViewerBinding.SetHorizontalOffset(sv, bar.Minimum); }));
                        }
                        else if (bar.Maximum < (double)e.NewValue)
                        {
                            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { FastTreeViewScrollViewerBinding.SetHorizontalOffset(sv, bar.Maximum); }));
                        }
                    }
                    else
                    {
                        EventHandler findScrollBars = null;
                        findScrollBars = (o, ea) =>
                        {
                            FastTreeViewScrollViewerBinding.GetScrollBarsForScrollViewer(sv, ftv);
                            sv.LayoutUpdated -= findScrollBars;
                        };
                        sv.LayoutUpdated += findScrollBars;
                    }
                }
            }
        }

        /// <summary>
        /// Handles each orientation on its own and skips one whose bar is not found. A found bar is
        /// cached on the tree view, the scroll viewer is moved to the offset
        /// ScrollViewerOffsetBinding holds for it, and later bar value changes are written back
        /// into the tree view's attached offset. That write runs the change callback, which scrolls
        /// to the same value.
        /// </summary>
        private static void GetScrollBarsForScrollViewer(ScrollViewer scrollViewer, FastTreeView treeView)
        {
            var bar = GetScrollBar(scrollViewer, System.Windows.Controls.Orientation.Vertical);
            if (bar != null)
            {
                treeView.SetValue(VerticalScrollBarProperty, bar);

                scrollViewer.ScrollToVerticalOffset(ScrollViewerOffsetBinding.GetVerticalOffset(scrollViewer));
                // This handler is never removed, and each call of this method adds another one to
                // the bar.
                bar.ValueChanged += (object s, RoutedPropertyChangedEventArgs<double> e) => { SetVerticalOffset(treeView, e.NewValue); };
            }

            bar = GetScrollBar(scrollViewer, System.Windows.Controls.Orientation.Horizontal);
            if (bar != null)
            {
                treeView.SetValue(HorizontalScrollBarProperty, bar);

                scrollViewer.ScrollToHorizontalOffset(ScrollViewerOffsetBinding.GetHorizontalOffset(scrollViewer));
                bar.ValueChanged += (object s, RoutedPropertyChangedEventArgs<double> e) => { SetHorizontalOffset(treeView, e.NewValue); };
            }
        }

        private static ScrollBar GetScrollBar(FrameworkElement fe, Orientation orientation)
        {
            // SingleOrDefault throws if the scroll viewer's descendants contain more than one bar
            // of the requested orientation, and returns null if there is none.
            return XamlUtils.Descendants(fe).OfType<ScrollBar>()
                            .Where(s => s.Orientation == orientation)
                            .SingleOrDefault();
        }
        #endregion

        /// <summary>
        /// Caches the ScrollViewer found inside each FastTreeView, so later offset changes skip the
        /// visual tree search.
        /// </summary>
        private static readonly DependencyProperty ScrollViewerProperty =
                DependencyProperty.RegisterAttached("ScrollViewer", typeof(ScrollViewer), typeof(FastTreeViewScrollViewerBinding),
                        new PropertyMetadata(null));
    }
}
