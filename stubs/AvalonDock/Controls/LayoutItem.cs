// Stands in for AvalonDock.Controls.LayoutItem of the AvalonDock package.
using AvalonDock.Layout;
using System.Windows;

namespace AvalonDock.Controls
{
    /// <summary>
    /// The docking manager's item for one document or anchorable of the layout.
    /// </summary>
    public abstract class LayoutItem : FrameworkElement
    {
        /// <summary>
        /// The document or anchorable.
        /// </summary>
        public LayoutContent LayoutElement { get; private set; }

        /// <summary>
        /// Creates the item of a document or anchorable.
        /// </summary>
        /// <param name="layoutElement">The document or anchorable</param>
        internal LayoutItem(LayoutContent layoutElement)
        {
            this.LayoutElement = layoutElement;
            this.DataContext = layoutElement.Content;
        }
    }
}
