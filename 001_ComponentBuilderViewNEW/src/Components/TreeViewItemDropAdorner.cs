/*
 * Draws a drop-target outline over a FastTreeView while something is dragged onto it. The adorner
 * is attached to the tree view and remembers the hovered element. At render time it outlines that
 * element's area with the selection brush. The drawing is clipped to the bounds of a separate
 * clipping element, so the frame stays inside that region.
 */
using SIMULTAN.UI.Controls.FastTreeView;
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ComponentBuilder.ViewNEW.Components
{
    [Obsolete("Only here because the text rendering has to be ported")]
    public class TreeViewItemDropAdorner : Adorner
    {
        string text;
        FrameworkElement clippingElement;
        Rect area;
        FastTreeView treeView;
        object adornedElement;
        public TreeViewItemDropAdorner(object adornedElement, FastTreeView treeView, FrameworkElement clippingElement, string text) : base(treeView)
        {
            this.text = text;
            this.IsHitTestVisible = false;
            this.Focusable = false;

            this.clippingElement = clippingElement;
            this.treeView = treeView;
            this.adornedElement = adornedElement;

            // Fallback area for a plain element is its own size at the origin; a tree item gets
            // its area recomputed on each render instead.
            if (adornedElement is FrameworkElement element)
            {
                area = new Rect(0, 0, element.ActualWidth, element.ActualHeight);
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Maps the clipping element's top-left corner into the adorned tree view's coordinates
            // by going through screen space, so the two elements need no common parent.
            Point screenPosition = clippingElement.PointToScreen(new Point(0, 0));
            Point positionInCanvas = this.AdornedElement.PointFromScreen(screenPosition);

            drawingContext.PushClip(new RectangleGeometry(new Rect(positionInCanvas.X, positionInCanvas.Y, clippingElement.ActualWidth, clippingElement.ActualHeight)));

            // The subtree area is fetched again on every render, so the outline reflects the
            // item's current subtree layout rather than its size at construction.
            if (adornedElement is FastTreeViewItem item)
            {
                area = treeView.SubtreeArea(item);
            }
            // Brush and thickness come from application resources on every render; both keys must
            // exist, and the thickness resource must be a double or the cast throws.
            drawingContext.DrawRectangle(Brushes.Transparent,
                new Pen(Application.Current.FindResource("DT_Brush_Selection") as Brush, (double)Application.Current.FindResource("DT_Drop_Border_Thickness")),
                new Rect(area.X + positionInCanvas.X, area.Y, area.Width, area.Height));

            drawingContext.Pop();
        }
    }
}
