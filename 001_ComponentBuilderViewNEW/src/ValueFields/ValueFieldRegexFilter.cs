using System;
using System.Text.RegularExpressions;
using SIMULTAN.UI.Filters;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// A <see cref="System.Text.RegularExpressions.Regex"/>-based filter for value field tree nodes
    /// </summary>
    public class ValueFieldRegexFilter : BaseRegexFilter<BaseValueFieldListVM>
    {
        /// <summary>
        /// Creates a new filter
        /// </summary>
        /// <param name="filter">The filter to apply</param>
        public ValueFieldRegexFilter(Regex filter) : base(filter, null)
        {
        }

        /// <inheritdoc />
        protected override bool IsMatchInternal(BaseValueFieldListVM componentListItem)
        {
            // Readonly value fields match on their name, and group nodes never match on their own.
            // Any other node type throws, so a new node type needs its own case here.
            switch (componentListItem)
            {
                case ReadonlyValueFieldVM v: return Filter.IsMatch(v.Name);
                case ValueFieldListGroupVM _: return false;
                default: throw new NotSupportedException("Unsupported type");
            }
        }
    }
}
