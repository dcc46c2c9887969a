// Stands in for AvalonDock.Controls.LayoutDocumentItem of the AvalonDock package.
using AvalonDock.Layout;

namespace AvalonDock.Controls
{
    /// <summary>
    /// The docking manager's item for a document.
    /// </summary>
    public class LayoutDocumentItem : LayoutItem
    {
        internal LayoutDocumentItem(LayoutDocument document) : base(document)
        {
        }
    }
}
