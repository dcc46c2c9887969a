// Stands in for AvalonDock.Layout.ILayoutContainer of the AvalonDock package.
using System.Collections.Generic;

namespace AvalonDock.Layout
{
    /// <summary>
    /// A layout element that holds other layout elements.
    /// </summary>
    public interface ILayoutContainer : ILayoutElement
    {
        /// <summary>
        /// The elements held by this container.
        /// </summary>
        IEnumerable<ILayoutElement> Children { get; }

        /// <summary>
        /// Removes an element from this container.
        /// </summary>
        /// <param name="element">The element to remove</param>
        void RemoveChild(ILayoutElement element);
    }
}
