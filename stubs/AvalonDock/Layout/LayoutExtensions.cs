// Stands in for AvalonDock.Layout.LayoutExtensions (GetSide) of the AvalonDock package.
using System.Linq;
using System.Windows.Controls;

namespace AvalonDock.Layout
{
    /// <summary>
    /// Helpers on layout elements.
    /// </summary>
    public static class LayoutExtensions
    {
        /// <summary>
        /// The side of the documents an element is docked on: found in the nearest panel that holds
        /// the element and the documents in different children. Right when there are no documents
        /// beside it.
        /// </summary>
        /// <param name="element">The element</param>
        /// <returns>The side of the documents the element is on</returns>
        public static AnchorSide GetSide(this ILayoutElement element)
        {
            ILayoutElement branch = element;
            ILayoutContainer container = element.Parent;
            while (container != null)
            {
                if (container is LayoutPanel panel)
                {
                    int elementIndex = panel.Children.IndexOf(branch as LayoutElement);
                    int documentIndex = panel.Children.ToList().FindIndex(HoldsDocuments);
                    if (documentIndex >= 0 && documentIndex != elementIndex)
                    {
                        bool before = elementIndex < documentIndex;
                        if (panel.Orientation == Orientation.Horizontal)
                            return before ? AnchorSide.Left : AnchorSide.Right;
                        return before ? AnchorSide.Top : AnchorSide.Bottom;
                    }
                }
                branch = container;
                container = container.Parent;
            }
            return AnchorSide.Right;
        }

        private static bool HoldsDocuments(ILayoutElement element)
        {
            if (element is LayoutDocumentPane)
                return true;
            return element is LayoutPanel panel && panel.Children.Any(HoldsDocuments);
        }
    }
}
