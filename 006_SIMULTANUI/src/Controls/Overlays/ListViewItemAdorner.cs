using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace SIMULTAN.UI.Controls.Overlays
{
    /// <summary>
    /// Adorner item for a list view
    /// </summary>
    public class ListViewItemAdorner : Adorner
    {
        private ListView listView;
        
        private ListViewItem item;

        /// <summary>
        /// Creates a ListViewItemAdorner
        /// </summary>
        /// <param name="listView">The ListView which contains the item</param>
        /// <param name="item">The ListViewItem which should be adorned</param>
        public ListViewItemAdorner(ListView listView, ListViewItem item) : base(listView)
        {
            // The overlay takes no mouse input or focus, so drag and drop events still reach the
            // list beneath it.
            this.IsHitTestVisible = false;
            this.Focusable = false;

            this.listView = listView;
            this.item = item;
        }

        /// <inheritdoc />
        protected override void OnRender(DrawingContext drawingContext)
        {
            // Setup clipping
            drawingContext.PushClip(new RectangleGeometry(new Rect(0, 0, this.listView.ActualWidth, this.listView.ActualHeight)));
            
            // Get the area to adorn
            Rect selection_listView = new Rect(0, 0, this.listView.ActualWidth, this.listView.ActualHeight);
            // With no item, the whole list view is framed. Otherwise the item's bounds are mapped
            // into list view coordinates, which requires the item to be a descendant of the list
            // view.
            if (item != null)
                selection_listView = item.TransformToAncestor(listView).TransformBounds(new Rect(0, 0, item.ActualWidth, item.ActualHeight));

            // Draw the area
            if (!selection_listView.IsEmpty)
            {
                drawingContext.DrawRectangle(Brushes.Transparent, new Pen(Application.Current.FindResource("DT_Brush_Selection") as Brush, (double)Application.Current.FindResource("DT_Drop_Border_Thickness")),
                    selection_listView);
            }
            // Balances the PushClip above.
            drawingContext.Pop();
        }
        
        /// <summary>
        /// Updates the adorner. Triggers a rerendering
        /// </summary>
        /// <param name="item">The new item that should be adorned</param>
        public void Update(ListViewItem item)
        {
            this.item = item;

            this.InvalidateVisual();
        }
    }
}
