/*
 * Regex filter for the network list that matches an entry by its Name, for both flow-network and
 * SimNetwork entries. Any other item type throws. An optional chained filter is handed to the base
 * class.
 */
using SIMULTAN.UI.Filters;
using System;
using System.Text.RegularExpressions;

namespace ComponentBuilder.ViewNEW.NetworkList
{
    public class NetworkListRegexFilter : BaseRegexFilter<BaseNetworkListVM>
    {
        public NetworkListRegexFilter(Regex filter, IFilter<BaseNetworkListVM> chainedFilter = null)
            : base(filter, chainedFilter)
        {

        }

        protected override bool IsMatchInternal(BaseNetworkListVM networkListItem)
        {
            if (networkListItem is NetworkListNetworkVM network)
                return this.Filter.IsMatch(network.Name);
            if (networkListItem is SimNetworkListNetworkVM simnetwork)
                return this.Filter.IsMatch(simnetwork.Name);

            throw new NotSupportedException("Type not supported");
        }
    }
}
