using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI.Filters;
using System.Linq;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    /// <summary>
    /// Shows the network elements whose assigned component has a slot of the given taxonomy entry (see <see cref="FilterTaxEntryFilterItemVM"/>)
    /// </summary>
    public class HasComponentTaxonomyEntryFilter : BaseFilter<BaseSimNetworkElement>
    {
        /// <summary>
        /// The taxonomy entry a slot of the component has to have
        /// </summary>
        public SimTaxonomyEntry Entry { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HasComponentTaxonomyEntryFilter"/> class
        /// </summary>
        /// <param name="entry">The taxonomy entry a slot of the component has to have</param>
        public HasComponentTaxonomyEntryFilter(SimTaxonomyEntry entry)
        {
            this.Entry = entry;
        }

        /// <inheritdoc />
        protected override bool IsMatchInternal(BaseSimNetworkElement item)
        {
            return item is IElementWithComponent element && element.ComponentInstance?.Component != null &&
                element.ComponentInstance.Component.Slots.Any(x => x.Target == Entry);
        }
    }
}
