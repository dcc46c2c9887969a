using SIMULTAN.UI.Controls.TypeEditors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace SIMULTAN.UI.Controls.Overlays
{
    /// <summary>
    /// Adorner item for a list view
    /// </summary>
    public class OrderedListViewItemAdorner : Adorner
    {
        private ListView listView;
        private ListViewItem item;

        /// <summary>
        /// None draws nothing. Only Front and Back produce a line.
        /// </summary>
        private DropState State { get; set; } = DropState.None;

        /// <summary>
        /// Creates a OrderedListViewItemAdorner
        /// </summary>
        /// <param name="listView">The ListView which contains the item</param>
        /// <param name="item">The ListViewItem which should be adorned</param>
        public OrderedListViewItemAdorner(ListView listView, ListViewItem item) : base(listView)
        {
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

            // An item that is no longer inside the list view cannot be transformed into its
            // coordinates, so nothing is drawn.
            if (item != null && !this.listView.IsAncestorOf(item)) return;
            if (item != null)
                selection_listView = item.TransformToAncestor(listView).TransformBounds(new Rect(0, 0, item.ActualWidth, item.ActualHeight));

            // Draw the area
            if (!selection_listView.IsEmpty)
            {
                // Front marks a drop before the item with a line on its top edge. Back marks a
                // drop after it with a line on its bottom edge.
                if (State == DropState.Front)
                {
                    drawingContext.DrawLine(new Pen(Application.Current.FindResource("DT_Brush_Selection") as Brush, (double)Application.Current.FindResource("DT_Drop_Border_Thickness")),
                                   selection_listView.TopLeft, selection_listView.TopRight);
                }
                else if (State == DropState.Back)
                {
                    drawingContext.DrawLine(new Pen(Application.Current.FindResource("DT_Brush_Selection") as Brush, (double)Application.Current.FindResource("DT_Drop_Border_Thickness")),
                        selection_listView.BottomLeft, selection_listView.BottomRight);
                }
            }
            drawingContext.Pop();
        }
        
        /// <summary>
        /// Updates the adorner. Triggers a rerendering
        /// </summary>
        /// <param name="item">The new item that should be adorned</param>
        /// <param name="state">The drop state that determines where the line is drawn</param>
        public void Update(ListViewItem item, DropState state)
        {
            // The state is stored before InvalidateVisual so the next render uses the new line
            // position.
            this.State = state;

            this.item = item;
            this.InvalidateVisual();
        }
    }
}
