namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// How a component rule walks through the subcomponents
    /// </summary>
    public enum SimDataMappingRuleTraversalStrategy
    {
        /// <summary>
        /// All components of the subtree, depth first (a component before its subcomponents)
        /// </summary>
        SubtreeDepthFirst = 0,
        /// <summary>
        /// All components of the subtree, level by level
        /// </summary>
        SubtreeBreadthFirst = 1,
        /// <summary>
        /// Depth first, but the subcomponents of a matching component are not searched
        /// </summary>
        FirstMatchUnderElement = 2,
    }
}
