namespace SIMULTAN.UI.Controls.Overlays
{
    /// <summary>
    /// Which area a <see cref="FastTreeViewItemAdorner"/> frames
    /// </summary>
    public enum FastTreeViewItemAdornerMode
    {
        /// <summary>
        /// The row of the item
        /// </summary>
        Item,
        /// <summary>
        /// The row of the item and the visible rows of its subtree
        /// </summary>
        Subtree,
        /// <summary>
        /// The row of the item (same as <see cref="Item"/>)
        /// </summary>
        Row = Item,
        /// <summary>
        /// The element of the item (same as <see cref="Item"/>)
        /// </summary>
        Element = Item,
        /// <summary>
        /// The whole tree view
        /// </summary>
        Rect = 2,
        /// <summary>
        /// The whole tree view
        /// </summary>
        Dots = 3,
    }

    /// <summary>
    /// How a <see cref="FastTreeViewItemAdorner"/> marks the area: as a frame, or as a line above or below it
    /// </summary>
    public enum FastTreeViewItemAdornerHighlightMode
    {
        /// <summary>
        /// A frame around the area
        /// </summary>
        None,
        /// <summary>
        /// A frame around the area
        /// </summary>
        WholeItem,
        /// <summary>
        /// A frame around the area, the drop inserts into the item
        /// </summary>
        Insert,
        /// <summary>
        /// A frame around the area, shown whatever is dragged
        /// </summary>
        Always,
        /// <summary>
        /// A line above the item's row
        /// </summary>
        Top,
        /// <summary>
        /// A line below the item's row
        /// </summary>
        Bottom,
        /// <summary>
        /// A line above the item's row, the drop goes before the item (same as <see cref="Top"/>)
        /// </summary>
        InsertBefore = Top,
        /// <summary>
        /// A line below the item's row, the drop goes after the item (same as <see cref="Bottom"/>)
        /// </summary>
        InsertAfter = Bottom,
    }
}
