using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI.Filters;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    /// <summary>
    /// Shows the subnetworks of the network shown in the editor (see <see cref="ShowSubnetworksFilterItemVM"/>)
    /// </summary>
    public class SubnetworksFilter : BaseFilter<BaseSimNetworkElement>
    {
        /// <inheritdoc />
        protected override bool IsMatchInternal(BaseSimNetworkElement item)
        {
            return item is SimNetwork;
        }
    }
}
