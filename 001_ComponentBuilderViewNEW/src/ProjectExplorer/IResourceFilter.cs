using ComponentBuilder.ViewNEW.ProjectExplorer.ResourceVM;
using SIMULTAN.UI.Filters;
using System.Text.RegularExpressions;

namespace ComponentBuilder.ViewNEW.ProjectExplorer
{
    /// <summary>
    /// Used to filter items in the project explorer tree.
    /// </summary>
    public interface IResourceFilter
    {
        /// <summary>
        /// Filters a single resource
        /// </summary>
        /// <param name="resource">The resource to filter</param>
        (bool FilterPassed, Regex Regex) FilterResource(BaseResourceVM resource);

        /// <summary>
        /// Gets the tree bsed filter
        /// </summary>
        (IFilter filter, Regex projectRegex) GetTreeFilter();
    }
}
