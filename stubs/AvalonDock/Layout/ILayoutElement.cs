// Stands in for AvalonDock.Layout.ILayoutElement of the AvalonDock package.
namespace AvalonDock.Layout
{
    /// <summary>
    /// An element of a docking layout.
    /// </summary>
    public interface ILayoutElement
    {
        /// <summary>
        /// The container holding this element, null when it is not in a layout.
        /// </summary>
        ILayoutContainer Parent { get; }

        /// <summary>
        /// The root of the layout this element is in, null when it is not in a layout.
        /// </summary>
        ILayoutRoot Root { get; }
    }
}
