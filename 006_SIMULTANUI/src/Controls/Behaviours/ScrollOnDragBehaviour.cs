namespace SIMULTAN.UI.Controls.Behaviours
{
    /// <summary>
    /// Settings of scrolling while dragging items over a scrollable list: when the mouse comes within
    /// <see cref="Range"/> of an edge, the list scrolls towards that edge by <see cref="Speed"/>.
    /// The settings are shared by all lists
    /// </summary>
    public static class ScrollOnDragBehaviour
    {
        /// <summary>
        /// The distance (in pixels) scrolled per step while the mouse is near an edge
        /// </summary>
        public static double Speed { get; set; } = 10.0;

        /// <summary>
        /// The width (in pixels) of the area along each edge in which dragging scrolls
        /// </summary>
        public static double Range { get; set; } = 20.0;
    }
}
