namespace SIMULTAN.UI.Filters
{
    /// <summary>
    /// Decides whether an item is shown, for example in a filtered tree
    /// </summary>
    public interface IFilter
    {
        /// <summary>
        /// Returns True when the item passes the filter
        /// </summary>
        /// <param name="item">The item to check</param>
        /// <returns>True when the item passes the filter</returns>
        bool IsMatch(object item);

        /// <summary>
        /// True when the filter may expand tree items to show matches and restores their expansion when
        /// the filter is removed. False when the filter leaves the expansion of the items as it is
        /// </summary>
        bool IsExpansionPreserving { get; }
    }

    /// <summary>
    /// A filter for items of type <typeparamref name="T"/>
    /// </summary>
    /// <typeparam name="T">The type of the filtered items</typeparam>
    public interface IFilter<in T> : IFilter
    {
        /// <summary>
        /// Returns True when the item passes the filter
        /// </summary>
        /// <param name="item">The item to check</param>
        /// <returns>True when the item passes the filter</returns>
        bool IsMatch(T item);
    }
}
