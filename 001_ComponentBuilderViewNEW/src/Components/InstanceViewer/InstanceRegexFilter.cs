using SIMULTAN.UI.Filters;
using System;
using System.Text.RegularExpressions;

namespace ComponentBuilder.ViewNEW.Components.InstanceViewer
{
    /// <summary>
    /// A regex filter for the Instance viewer
    /// </summary>
    public class InstanceRegexFilter : BaseRegexFilter<BaseInstanceListItemVM>
    {
        /// <summary>
        /// Creates a new filter instance
        /// </summary>
        public InstanceRegexFilter(Regex filter) : base(filter, null)
        {
        }

        /// <inheritdoc />
        protected override bool IsMatchInternal(BaseInstanceListItemVM item)
        {
            // Groups never match by themselves.
            if (item is InstanceViewerGroupVM)
                return false;

            if (item is InstanceViewerInstanceVM instance)
                return this.Filter.IsMatch(instance.Name);

            // Any other item type is rejected loudly so a new list item kind must be handled here
            // explicitly.
            throw new NotSupportedException("Type not supported");
        }
    }
}
