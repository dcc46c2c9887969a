/*
 * Hosts the site planner viewport and wires window activation and drag-and-drop to the
 * SitePlannerVM held in DataContext. On Loaded it finds the window that hosts the control: a
 * floating document window if the layout item floats, otherwise the root of the visual tree. It
 * then calls SynchronizeEntities each time that window is activated, and Unloaded detaches the
 * handler again. Dragging resources over the viewport shows a border adorner while the drag lasts.
 * A drop of resource entries that includes a .simgeo or .gmdxf file is passed to
 * OnResourcesDropped.
 */
using AvalonDock.Controls;
using SIMULTAN.Data.Assets;
using SIMULTAN.UI.Controls.Overlays;
using SIMULTAN.UI.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace SitePlanner
{
    /// <summary>
    /// Interaction logic for SitePlannerMainWidget.xaml
    /// </summary>
    public partial class SitePlannerMainWidget : UserControl
    {
        /// <summary>
        /// Evaluated on each access, so it follows later DataContext changes; yields null when
        /// DataContext is not a SitePlannerVM.
        /// </summary>
        private SitePlannerVM VM => this.DataContext as SitePlannerVM;

        /// <summary>
        /// Created lazily on the first DragEnter and kept for later drags; DragLeave and Drop only
        /// remove its adorner.
        /// </summary>
        private AdornerManager adornerManager = null;

        public SitePlannerMainWidget()
        {
            InitializeComponent();

            Loaded += SitePlannerMainWidget_Loaded;
            Unloaded += SitePlannerMainWidget_Unloaded;
        }

        private void SitePlannerMainWidget_Unloaded(object sender, RoutedEventArgs e)
        {
            // The window is looked up in Loaded and may stay null if no window was found there, so
            // it is checked before unsubscribing.
            if (activeWindow != null)
                activeWindow.Activated -= Window_Activated;
        }

        private Window activeWindow = null;

        private void SitePlannerMainWidget_Loaded(object sender, RoutedEventArgs e)
        {
            var layoutParent = XamlUtils.FindParent<LayoutDocumentControl>(this);
            var floating_windows = layoutParent.LayoutItem.LayoutElement.Root.Manager.FloatingWindows;

            // When the document floats, its window is searched among the manager's floating
            // windows by matching the layout item, and only the first match is subscribed.
            if (layoutParent.LayoutItem.LayoutElement.IsFloating)
            {
                foreach (var floating in floating_windows)
                {
                    if (floating is LayoutDocumentFloatingWindowControl floating_win && floating_win.SingleContentLayoutItem == layoutParent.LayoutItem)
                    {
                        floating_win.Activated += Window_Activated;
                        activeWindow = floating_win;
                        break;
                    }
                }
            }
            else
            {
                // Otherwise the visual tree is walked up to its topmost ancestor, which is
                // subscribed only if it is a Window, so activeWindow can stay null.
                DependencyObject current = this;
                while (VisualTreeHelper.GetParent(current) != null)
                {
                    current = VisualTreeHelper.GetParent(current);
                }

                if (current is Window parent_window)
                {
                    parent_window.Activated += Window_Activated;
                    activeWindow = parent_window;
                }
            }
        }

        /// <summary>
        /// Every activation of the hosting window makes the view model synchronize its entities
        /// again.
        /// </summary>
        private void Window_Activated(object sender, System.EventArgs e)
        {
            VM.SynchronizeEntities();
        }

        #region Drag 'n Drop

        private void SitePlannerViewportWidget_DragEnter(object sender, DragEventArgs e)
        {
            e.Effects = CanDrop(e);
            e.Handled = true;

            // The manager is built against the adorner layer of Viewport; its factory creates a
            // ViewportAdorner and its update callback redraws that adorner.
            if (adornerManager is null)
            {
                adornerManager = new AdornerManager(AdornerLayer.GetAdornerLayer(this.Viewport),
                    (item, data) => new ViewportAdorner(Viewport),
                    (adorner, item, data) => { (adorner as ViewportAdorner).Update(); },
                    this.Viewport);
            }
        }

        private void SitePlannerViewportWidget_DragLeave(object sender, DragEventArgs e)
        {
            adornerManager?.Remove(true);
            e.Handled = true;
        }

        private void SitePlannerViewportWidget_DragOver(object sender, DragEventArgs e)
        {
            // Runs on every DragOver, before the effect is recomputed for the current data.
            adornerManager?.Update(this.Viewport, null);

            e.Effects = CanDrop(e);
            e.Handled = true;
        }

        private void SitePlannerViewportWidget_Drop(object sender, DragEventArgs e)
        {
            // The adorner is removed before the data is checked, so it disappears even when the
            // drop is rejected.
            adornerManager?.Remove(true);
            if (CanDrop(e) != DragDropEffects.None)
            {
                // The whole list is passed on, including any entries that are not files or have
                // other extensions, since CanDrop only requires one qualifying entry.
                VM.OnResourcesDropped(e.Data.GetData(typeof(List<ResourceEntry>)) as List<ResourceEntry>);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Returns Link only when the data comes from this application, carries a
        /// List&lt;ResourceEntry&gt; and holds at least one ResourceFileEntry whose extension is
        /// .simgeo or .gmdxf; everything else yields None. For example, a list of a .txt file and a
        /// .simgeo file yields Link. The comparison is case-sensitive, so .SIMGEO yields None.
        /// </summary>
        private DragDropEffects CanDrop(DragEventArgs e)
        {
            if(SIMULTAN.UI.Utils.DragDropUtils.IsFromCurrentApplication(e.Data))
            {
                if (e.Data.GetDataPresent(typeof(List<ResourceEntry>)))
                {
                    var entries = (e.Data.GetData(typeof(List<ResourceEntry>)) as List<ResourceEntry>)
                        .Where(x => x is ResourceFileEntry)
                        .Select(x => x as ResourceFileEntry)
                        .ToList();

                    if (entries.Any(x => x.Extension == ".simgeo" || x.Extension == ".gmdxf"))
                        return DragDropEffects.Link;
                }
            }
            return DragDropEffects.None;
        }

        #endregion

        #region Adorner

        /// <summary>
        /// Draws a border in the selection brush around the viewport; with hit testing and focus
        /// turned off, mouse and drag input still reaches the viewport underneath.
        /// </summary>
        private class ViewportAdorner : Adorner
        {
            SitePlannerViewportWidget viewport;

            public ViewportAdorner(SitePlannerViewportWidget adornedElement) : base(adornedElement)
            {
                this.viewport = adornedElement;

                IsHitTestVisible = false;
                Focusable = false;
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                // The rectangle starts at the origin and takes the viewport's DesiredSize. Brush
                // and thickness come from the application resources DT_Brush_Selection and
                // DT_Drop_Border_Thickness, and the thickness resource must be a double for the
                // cast.
                Rect adornedElementRect = new Rect(this.AdornedElement.DesiredSize);
                drawingContext.DrawRectangle(Brushes.Transparent, new Pen(Application.Current.FindResource("DT_Brush_Selection") as Brush, (double)Application.Current.FindResource("DT_Drop_Border_Thickness")), adornedElementRect);
            }

            public void Update()
            {
                InvalidateVisual();
            }
        }

        #endregion Adorner
    }
}
