// Stands in for AvalonDock.Controls.LayoutAnchorableControl of the AvalonDock package.
using System.Windows.Controls;

namespace AvalonDock.Controls
{
    /// <summary>
    /// Shows the content of an anchorable.
    /// </summary>
    public class LayoutAnchorableControl : LayoutContentControl
    {
        internal LayoutAnchorableControl(LayoutAnchorableItem layoutItem, DataTemplateSelector contentTemplateSelector)
            : base(layoutItem, contentTemplateSelector)
        {
        }
    }
}
