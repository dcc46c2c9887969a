using System.Text.RegularExpressions;

namespace SIMULTAN.UI.Filters
{
    /// <summary>
    /// Base class for filters that match the texts of an item against a regular expression
    /// </summary>
    /// <typeparam name="T">The type of the filtered items</typeparam>
    public abstract class BaseRegexFilter<T> : ChainableFilter<T>
    {
        /// <summary>
        /// The regular expression. Null when no valid expression was given
        /// </summary>
        public Regex Filter { get; }

        /// <summary>
        /// Creates a new filter
        /// </summary>
        /// <param name="filter">The regular expression the item texts are matched against</param>
        /// <param name="chainedFilter">An optional next filter in the chain</param>
        protected BaseRegexFilter(Regex filter, IFilter<T> chainedFilter = null) : base(chainedFilter)
        {
            this.Filter = filter;
        }
    }
}
