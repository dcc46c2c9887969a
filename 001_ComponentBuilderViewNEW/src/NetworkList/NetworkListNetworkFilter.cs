using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI.Filters;
using SIMULTAN.Utils;
using System;

namespace ComponentBuilder.ViewNEW.NetworkList
{
    /// <summary>
    /// Filter which checks <see cref="NetworkListNetworkVM"/> and <see cref="SimNetworkListNetworkVM"/>
    /// by using an <see cref="INetwork"/> as filter
    /// </summary>
    public class NetworkListNetworkFilter : ChainableFilter<BaseNetworkListVM>
    {
        /// <summary>
        /// The same network filter is applied to both NetworkListNetworkVM and
        /// SimNetworkListNetworkVM items.
        /// </summary>
        private IFilter<INetwork> networkFilter;

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="networkFilter">The filter used for the network itself</param>
        /// <param name="chainedFilter">An optional extra filter used by the <see cref="IFilter.IsMatch(object)"/> method</param>
        /// <exception cref="ArgumentNullException"><paramref name="networkFilter"/> is null</exception>
        public NetworkListNetworkFilter(IFilter<INetwork> networkFilter, IFilter<BaseNetworkListVM> chainedFilter) : base(chainedFilter)
        {
            // Only networkFilter is required; chainedFilter is passed on to the base.
            if (networkFilter == null)
                throw new ArgumentNullException(nameof(networkFilter));

            this.networkFilter = networkFilter;
        }

        /// <inheritdoc/>
        protected override bool IsMatchInternal(BaseNetworkListVM item)
        {
            // Only these two item types can match; any other BaseNetworkListVM yields false.
            if (item is NetworkListNetworkVM networkItem)
            {
                // The wrapped network is tested, not the list item itself.
                return networkFilter.IsMatch(networkItem.Network);
            }
            else if (item is SimNetworkListNetworkVM simNetworkItem)
            {
                return networkFilter.IsMatch(simNetworkItem.Network);
            }
            return false;
        }
    }
}
