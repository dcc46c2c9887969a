/*
 * Filters project resources by matching their names against a filter regex, and hands out a second
 * regex alongside for highlighting. The same filter regex backs both the per-resource check and
 * the project tree filter, so both views agree on what passes.
 */
using ComponentBuilder.ViewNEW.ProjectExplorer.ResourceVM;
using SIMULTAN.UI.Filters;
using System.Text.RegularExpressions;

namespace ComponentBuilder.ViewNEW.ProjectExplorer
{

    public class DefaultResourceFilter : IResourceFilter
    {
        private Regex filterRegex;
        private Regex highlightRegex;
        public DefaultResourceFilter(Regex filterRegex, Regex highlightRegex)
        {
            this.filterRegex = filterRegex;
            this.highlightRegex = highlightRegex;
        }

        /// <inheritdoc/>
        public (bool FilterPassed, Regex Regex) FilterResource(BaseResourceVM resource)
        {
            // The highlight regex is returned whether or not the name matched, leaving it to the
            // caller to decide when to use it.
            return (filterRegex.IsMatch(resource.Name), highlightRegex);
        }

        /// <inheritdoc/>
        public (IFilter filter, Regex projectRegex) GetTreeFilter()
        {
            return (new ProjectTreeVM.ProjectTreeRegexFilter(filterRegex), highlightRegex);
        }
    }
}
