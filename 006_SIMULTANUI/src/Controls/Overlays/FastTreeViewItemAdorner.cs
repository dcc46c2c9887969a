/*
 * Draws a selection-brush outline or drop line for a FastTreeViewItem on top of the tree view it
 * adorns, clipped to the bounds of a clipping element. The highlight mode and adorner mode decide
 * which area is used: the item row, the item's subtree, or the whole tree view. Top and Bottom
 * highlight modes draw a horizontal line starting at the item's indentation. Any other highlight
 * mode draws a rectangle border. Update swaps in a new item and data and schedules a redraw, so
 * one adorner instance can follow a moving target.
 */
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace SIMULTAN.UI.Controls.Overlays
{
    /// <summary>
    /// Adorns a FastTreeViewItem
    /// </summary>
    public class FastTreeViewItemAdorner : Adorner
    {
        private string text;
        /// <summary>
        /// Element whose bounds limit the drawing. Rendering is skipped while it is null or
        /// detached from any presentation source.
        /// </summary>
        private FrameworkElement clippingElement;

        private FastTreeView.FastTreeView treeView;

        /// <summary>
        /// Adorned item. When it is null, the whole tree view area is outlined.
        /// </summary>
        private FastTreeView.FastTreeViewItem item;

        /// <summary>
        /// mode chooses between the item area and the subtree area. highlightMode chooses between a
        /// line and a rectangle, and overrides mode for Top and Bottom.
        /// </summary>
        private FastTreeViewItemAdornerMode mode;
        private FastTreeViewItemAdornerHighlightMode highlightMode;

        /// <summary>
        /// Creates a new FastTreeViewItemAdorner
        /// </summary>
        /// <param name="item">The item that should be adorned</param>
        /// <param name="treeView">The tree view</param>
        /// <param name="clippingElement">The element that clips the adorner rendering</param>
        /// <param name="data">Additional adorner data</param>
        /// <param name="mode">The adorner mode</param>
        public FastTreeViewItemAdorner(FastTreeView.FastTreeViewItem item, FastTreeView.FastTreeView treeView, FrameworkElement clippingElement,
                                       (string, FastTreeViewItemAdornerHighlightMode) data, FastTreeViewItemAdornerMode mode = FastTreeViewItemAdornerMode.Subtree) : base(treeView)
        {
            this.text = data.Item1;
            // With hit testing and focus disabled, mouse and keyboard input passes through the
            // overlay to the tree items underneath.
            this.IsHitTestVisible = false;
            this.Focusable = false;

            this.clippingElement = clippingElement;
            this.treeView = treeView;
            this.item = item;
            this.mode = mode;
            this.highlightMode = data.Item2;
        }

        /// <inheritdoc />
        protected override void OnRender(DrawingContext drawingContext)
        {
            // PointToScreen needs the visual to be connected to a presentation source, so nothing
            // is drawn once the clipping element has left the displayed tree.
            if (clippingElement != null && PresentationSource.FromVisual(clippingElement) != null) // Check for nullptr and destruction
            {
                // Get the current selection visual up
                Point pos_screen = clippingElement.PointToScreen(new Point(0, 0));
                // Maps the clipping element's origin into the adorned element's coordinates via
                // screen space. For example, a clipping origin at screen (200,150) with the
                // adorned element at (180,150) gives (20,0).
                Point pos_selection = this.AdornedElement.PointFromScreen(pos_screen);

                // Setup clipping
                drawingContext.PushClip(new RectangleGeometry(new Rect(pos_selection.X, pos_selection.Y, clippingElement.ActualWidth, clippingElement.ActualHeight)));

                // Whole-tree default, kept when item is null.
                Rect selection_treeView = new Rect(0, 0, this.treeView.ActualWidth, this.treeView.ActualHeight);
                if (item != null)
                {
                    switch (highlightMode)
                    {
                        // Top and Bottom always use the single item row, whatever mode is set,
                        // because the line sits on that row's top or bottom edge.
                        case FastTreeViewItemAdornerHighlightMode.Top:
                        case FastTreeViewItemAdornerHighlightMode.Bottom:
                            selection_treeView = treeView.ItemArea(item);
                            break;
                        default:
                            // Any mode value other than Item or Subtree leaves the whole-tree
                            // default in place.
                            switch (mode)
                            {
                                case FastTreeViewItemAdornerMode.Item:
                                    selection_treeView = treeView.ItemArea(item); break;
                                case FastTreeViewItemAdornerMode.Subtree:
                                    selection_treeView = this.treeView.SubtreeArea(item); break;
                            }
                            break;
                    }
                }

                // An empty rect returned by ItemArea or SubtreeArea suppresses all drawing.
                if (!selection_treeView.IsEmpty)
                {
                    if (highlightMode == FastTreeViewItemAdornerHighlightMode.Top)
                    {
                        // The line starts Indent × IndentWidth right of the area's left edge, so
                        // it lines up with the indented content. Only X is offset by
                        // pos_selection.X; Y is used unchanged.
                        drawingContext.DrawLine(new Pen(Application.Current.FindResource("DT_Brush_Selection") as Brush, (double)Application.Current.FindResource("DT_Drop_Border_Thickness")),
                                               new Point(selection_treeView.X + pos_selection.X + item.Indent * FastTreeView.FastTreeView.IndentWidth, selection_treeView.Y),
                                               new Point(selection_treeView.X + pos_selection.X + selection_treeView.Width, selection_treeView.Y));
                    }
                    else if (highlightMode == FastTreeViewItemAdornerHighlightMode.Bottom)
                    {
                        drawingContext.DrawLine(new Pen(Application.Current.FindResource("DT_Brush_Selection") as Brush, (double)Application.Current.FindResource("DT_Drop_Border_Thickness")),
                                       new Point(selection_treeView.X + pos_selection.X + item.Indent * FastTreeView.FastTreeView.IndentWidth, selection_treeView.Y + selection_treeView.Height),
                                       new Point(selection_treeView.X + pos_selection.X + selection_treeView.Width, selection_treeView.Y + selection_treeView.Height));
                    }
                    else
                    {
                        // Transparent fill, so only the border in the selection brush is visible,
                        // at the DT_Drop_Border_Thickness width.
                        drawingContext.DrawRectangle(Brushes.Transparent, new Pen(Application.Current.FindResource("DT_Brush_Selection") as Brush, (double)Application.Current.FindResource("DT_Drop_Border_Thickness")),
                           new Rect(selection_treeView.X + pos_selection.X, selection_treeView.Y, selection_treeView.Width, selection_treeView.Height));
                    }
                }
                // This sits inside the if block, so it runs only when PushClip above has run.
                drawingContext.Pop();
            }
        }

        /// <summary>
        /// Updates the adorner
        /// </summary>
        /// <param name="item">The new FastTreeViewItem which should be adorned</param>
        /// <param name="data">Additional adorner data</param>
        public void Update(FastTreeView.FastTreeViewItem item, (string, FastTreeViewItemAdornerHighlightMode) data)
        {
            this.text = data.Item1;

            this.item = item;
            // InvalidateVisual only schedules a render, so highlightMode set on the next line is
            // still picked up by the following OnRender.
            this.InvalidateVisual();

            highlightMode = data.Item2;
        }
    }
}
