using System;

namespace SIMULTAN.UI.Filters
{
    /// <summary>
    /// Filter which lets the items pass for which a predicate returns True
    /// </summary>
    /// <typeparam name="T">The type of the filtered items</typeparam>
    public class PredicateFilter<T> : ChainableFilter<T>
    {
        private Func<T, bool> predicate;

        /// <summary>
        /// Initializes a new instance of the PredicateFilter class
        /// </summary>
        /// <param name="predicate">Returns True for the items that pass</param>
        /// <param name="chainedFilter">A filter which must also match, or null</param>
        public PredicateFilter(Func<T, bool> predicate, IFilter<T> chainedFilter = null)
            : base(chainedFilter)
        {
            this.predicate = predicate;
        }

        /// <inheritdoc />
        protected override bool IsMatchInternal(T item)
        {
            return predicate(item);
        }
    }
}
