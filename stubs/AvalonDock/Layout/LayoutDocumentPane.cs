// Stands in for AvalonDock.Layout.LayoutDocumentPane of the AvalonDock package.
namespace AvalonDock.Layout
{
    /// <summary>
    /// A pane holding documents.
    /// </summary>
    public class LayoutDocumentPane : LayoutPane<LayoutContent>
    {
    }
}
