// Stands in for AvalonDock.Layout.LayoutAnchorablePane of the AvalonDock package.
namespace AvalonDock.Layout
{
    /// <summary>
    /// A pane holding anchorables (tool windows).
    /// </summary>
    public class LayoutAnchorablePane : LayoutPane<LayoutAnchorable>
    {
        /// <summary>
        /// Always false: this stand-in keeps every pane docked in the main window.
        /// </summary>
        public bool IsHostedInFloatingWindow
        {
            get { return false; }
        }
    }
}
