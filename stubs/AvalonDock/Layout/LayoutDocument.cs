// Stands in for AvalonDock.Layout.LayoutDocument of the AvalonDock package.
namespace AvalonDock.Layout
{
    /// <summary>
    /// A document: shown as a closable tab in a document pane.
    /// </summary>
    public class LayoutDocument : LayoutContent
    {
    }
}
