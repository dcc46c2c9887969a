// Stands in for AvalonDock.Controls.LayoutAnchorableItem of the AvalonDock package.
using AvalonDock.Layout;

namespace AvalonDock.Controls
{
    /// <summary>
    /// The docking manager's item for an anchorable.
    /// </summary>
    public class LayoutAnchorableItem : LayoutItem
    {
        internal LayoutAnchorableItem(LayoutAnchorable anchorable) : base(anchorable)
        {
        }
    }
}
