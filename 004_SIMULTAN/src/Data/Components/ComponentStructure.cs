namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Queries about the structure of the component tree
    /// </summary>
    public static class ComponentStructure
    {
        /// <summary>
        /// Returns True when a component is a child of another component, either directly or through further children
        /// </summary>
        /// <param name="component">The component</param>
        /// <param name="parent">The possible (grand-)parent</param>
        /// <returns>True when <paramref name="parent"/> is one of the parents of <paramref name="component"/>. False when
        /// both are the same component or one of them is null</returns>
        public static bool IsDirectOrIndirectChildOf(SimComponent component, SimComponent parent)
        {
            if (component == null || parent == null)
                return false;

            for (var current = component.Parent; current != null; current = current.Parent)
            {
                if (current == parent)
                    return true;
            }
            return false;
        }
    }
}
