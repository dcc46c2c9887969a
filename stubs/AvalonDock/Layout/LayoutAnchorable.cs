// Stands in for AvalonDock.Layout.LayoutAnchorable of the AvalonDock package.
namespace AvalonDock.Layout
{
    /// <summary>
    /// An anchorable (tool window): shown as a tab in an anchorable pane.
    /// </summary>
    public class LayoutAnchorable : LayoutContent
    {
    }
}
