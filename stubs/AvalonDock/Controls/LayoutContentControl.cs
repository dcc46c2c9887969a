// Stands in for the part shared by AvalonDock.Controls.LayoutDocumentControl and LayoutAnchorableControl of the AvalonDock package.
using AvalonDock.Layout;
using System.Windows.Controls;

namespace AvalonDock.Controls
{
    /// <summary>
    /// Shows the content of one document or anchorable: a control as it is, other data through the
    /// docking manager's <see cref="DockingManager.LayoutItemTemplateSelector"/>.
    /// </summary>
    public abstract class LayoutContentControl : ContentControl
    {
        /// <summary>
        /// The docking manager's item of the shown document or anchorable.
        /// </summary>
        public LayoutItem LayoutItem { get; private set; }

        internal LayoutContentControl(LayoutItem layoutItem, DataTemplateSelector contentTemplateSelector)
        {
            this.LayoutItem = layoutItem;
            this.ContentTemplateSelector = contentTemplateSelector;
            this.Content = layoutItem.LayoutElement.Content;
            this.Focusable = false;
        }
    }
}
