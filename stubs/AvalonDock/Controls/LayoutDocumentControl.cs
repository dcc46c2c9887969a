// Stands in for AvalonDock.Controls.LayoutDocumentControl of the AvalonDock package.
using System.Windows.Controls;

namespace AvalonDock.Controls
{
    /// <summary>
    /// Shows the content of a document.
    /// </summary>
    public class LayoutDocumentControl : LayoutContentControl
    {
        internal LayoutDocumentControl(LayoutDocumentItem layoutItem, DataTemplateSelector contentTemplateSelector)
            : base(layoutItem, contentTemplateSelector)
        {
        }
    }
}
