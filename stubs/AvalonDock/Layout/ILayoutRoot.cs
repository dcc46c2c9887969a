// Stands in for AvalonDock.Layout.ILayoutRoot of the AvalonDock package.
namespace AvalonDock.Layout
{
    /// <summary>
    /// The root of a docking layout.
    /// </summary>
    public interface ILayoutRoot
    {
        /// <summary>
        /// The docking manager showing this layout.
        /// </summary>
        DockingManager Manager { get; }
    }
}
