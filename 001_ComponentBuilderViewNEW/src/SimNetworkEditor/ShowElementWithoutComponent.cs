using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI.Filters;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    /// <summary>
    /// Shows the blocks no component is assigned to (see <see cref="ShowEmptyBlocksFilterItemVM"/>)
    /// </summary>
    public class ShowElementWithoutComponent : BaseFilter<BaseSimNetworkElement>
    {
        /// <inheritdoc />
        protected override bool IsMatchInternal(BaseSimNetworkElement item)
        {
            return item is SimNetworkBlock block && block.ComponentInstance == null;
        }
    }
}
