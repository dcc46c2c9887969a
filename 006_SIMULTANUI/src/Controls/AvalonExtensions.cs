/*
 * Lists all descendants of a layout element lazily, depth-first, in pre-order, without the element
 * itself. For a pane holding documents A and B, it yields the pane's children in order, each
 * followed by its own subtree.
 */
using AvalonDock.Layout;
using System.Collections.Generic;

namespace SIMULTAN.UI.Controls
{
    public static class AvalonExtensions
    {
        public static IEnumerable<ILayoutElement> Descendents(this ILayoutElement element)
        {
            if (element is ILayoutContainer container)
            {
                foreach (var childElement in container.Children)
                {
                    yield return childElement;
                    foreach (var subElement in childElement.Descendents())
                    {
                        yield return subElement;
                    }
                }
            }
        }
    }
}
