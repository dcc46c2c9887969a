using System.Collections.Generic;

namespace ComponentBuilder.ViewNEW.ProjectExplorer
{
    /// <summary>
    /// References the list data grid source for the command (to know which items are selected)
    /// </summary>
    public enum ProjectExplorerCommandSource
    {
        /// <summary>
        /// The command was initiated by the tree data grid
        /// </summary>
        Tree = 0,
        /// <summary>
        /// The command was initiated by the list data grid
        /// </summary>
        List = 1
    }
}
