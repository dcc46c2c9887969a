// Stands in for AvalonDock.Layout.AnchorSide of the AvalonDock package.
namespace AvalonDock.Layout
{
    /// <summary>
    /// The side of the docking manager an element is docked to.
    /// </summary>
    public enum AnchorSide
    {
        Left,
        Top,
        Right,
        Bottom,
    }
}
