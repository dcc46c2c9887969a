// Stand-in for HelixToolkit.Wpf: SelectionHitMode, how a rectangle selection picks elements.

namespace HelixToolkit.Wpf
{
    /// <summary>
    /// How a rectangle selection decides which elements it selects
    /// </summary>
    public enum SelectionHitMode
    {
        /// <summary>
        /// Elements that lie completely inside the rectangle
        /// </summary>
        Inside,
        /// <summary>
        /// Elements that touch the rectangle
        /// </summary>
        Touch,
    }
}
