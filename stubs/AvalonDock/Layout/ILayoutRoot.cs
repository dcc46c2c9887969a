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

        /// <summary>
        /// The topmost panel of the layout.
        /// </summary>
        LayoutPanel RootPanel { get; }

        /// <summary>
        /// The content that is active at present.
        /// </summary>
        LayoutContent ActiveContent { get; set; }

        /// <summary>
        /// The document that was active last.
        /// </summary>
        LayoutContent LastFocusedDocument { get; }
    }
}
