using SIMULTAN.UI.Filters;
using System.Text.RegularExpressions;

namespace ComponentBuilder.ViewNEW.ProjectExplorer.ProjectTreeVM
{
    /// <summary>
    /// A regex filter for the <see cref="BaseProjectTreeVM"/>
    /// </summary>
    public class ProjectTreeRegexFilter : BaseRegexFilter<BaseProjectTreeVM>
    {
        /// <summary>
        /// Creates a new filter
        /// </summary>
        /// <param name="filter">The regex filter string</param>
        public ProjectTreeRegexFilter(Regex filter) : base(filter, null) { }

        /// <inheritdoc />
        protected override bool IsMatchInternal(BaseProjectTreeVM componentListItem)
        {
            // Only the node name is matched, not the names of its children.
            return Filter.IsMatch(componentListItem.Name);
        }
    }
}
