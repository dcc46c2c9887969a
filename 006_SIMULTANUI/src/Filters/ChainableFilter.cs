namespace SIMULTAN.UI.Filters
{
    /// <summary>
    /// A filter that can be followed by another filter. An item matches when it passes this filter and the
    /// chained filter
    /// </summary>
    /// <typeparam name="T">The type of the filtered items</typeparam>
    public abstract class ChainableFilter<T> : BaseFilter<T>
    {
        /// <summary>
        /// The next filter in the chain, or null
        /// </summary>
        protected IFilter<T> ChainedFilter { get; }

        /// <summary>
        /// Creates a new filter
        /// </summary>
        /// <param name="chainedFilter">An optional next filter in the chain</param>
        protected ChainableFilter(IFilter<T> chainedFilter = null)
        {
            this.ChainedFilter = chainedFilter;
        }

        /// <inheritdoc />
        public override bool IsMatch(T item)
        {
            return IsMatchInternal(item) && (this.ChainedFilter == null || this.ChainedFilter.IsMatch(item));
        }
    }
}
