using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.Parameters;
using SIMULTAN.UI.Filters;
using System;

namespace ComponentBuilder.ViewNEW.Components.Filter
{
    /// <summary>
    /// Wraps any predicate as a chainable filter. The predicate must not be null, because it is
    /// called without a check.
    /// </summary>
    public class ComponentListPredicateFilter : ChainableFilter<BaseComponentListVM>
    {
        private Predicate<BaseComponentListVM> predicate;

        /// <summary>
        /// Creates a new instance of the <see cref="ComponentListPredicateFilter"/> class
        /// </summary>
        /// <param name="predicate">The <see cref="Predicate{T}"/> that specifies which items are returned by the filter in each level</param>
        /// <param name="chainedFilter">An optional next filter in the chain</param>
        public ComponentListPredicateFilter(Predicate<BaseComponentListVM> predicate, IFilter<BaseComponentListVM> chainedFilter = null) : base(chainedFilter)
        {
            this.predicate = predicate;
        }

        /// <inheritdoc />
        public override bool IsExpansionPreserving => false; //We don't want our nice expander states destroyed

        /// <inheritdoc />
        protected override bool IsMatchInternal(BaseComponentListVM item) => predicate(item);
    }
}
