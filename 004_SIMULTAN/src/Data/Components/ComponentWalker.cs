using System.Collections.Generic;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Walks through the component tree
    /// </summary>
    public static class ComponentWalker
    {
        /// <summary>
        /// Returns the chain of parents of a component, starting with its direct parent and ending with the root component
        /// </summary>
        /// <param name="component">The component</param>
        /// <param name="includeSelf">When True, the chain starts with the component itself</param>
        /// <returns>The component (when <paramref name="includeSelf"/> is True) and all its parents, innermost first</returns>
        public static IEnumerable<SimComponent> GetParents(SimComponent component, bool includeSelf)
        {
            if (component == null)
                yield break;

            if (includeSelf)
                yield return component;

            for (var parent = component.Parent; parent != null; parent = parent.Parent)
                yield return parent;
        }
    }
}
