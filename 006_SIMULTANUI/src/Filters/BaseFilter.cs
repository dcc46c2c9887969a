namespace SIMULTAN.UI.Filters
{
    /// <summary>
    /// Base class for filters of items of type <typeparamref name="T"/>. Items of another type never match
    /// </summary>
    /// <typeparam name="T">The type of the filtered items</typeparam>
    public abstract class BaseFilter<T> : IFilter<T>
    {
        /// <inheritdoc />
        public virtual bool IsExpansionPreserving => true;

        /// <summary>
        /// Returns True when the item is a <typeparamref name="T"/> and passes the filter
        /// </summary>
        /// <param name="item">The item to check</param>
        /// <returns>True when the item passes the filter</returns>
        bool IFilter.IsMatch(object item)
        {
            if (item is T typedItem)
                return IsMatch(typedItem);
            return false;
        }

        /// <inheritdoc />
        public virtual bool IsMatch(T item)
        {
            return IsMatchInternal(item);
        }

        /// <summary>
        /// Decides whether the item passes this filter
        /// </summary>
        /// <param name="item">The item to check</param>
        /// <returns>True when the item passes the filter</returns>
        protected abstract bool IsMatchInternal(T item);
    }
}
