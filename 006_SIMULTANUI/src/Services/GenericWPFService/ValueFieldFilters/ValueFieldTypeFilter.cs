using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI.Filters;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.UI.Services.GenericWPFService.ValueFieldFilters
{
    /// <summary>
    /// Offers only value fields of some types (for example only tables)
    /// </summary>
    public class ValueFieldTypeFilter : BaseFilter<SimMultiValue>, IValueFieldFilter
    {
        private readonly List<SimMultiValueType> allowedTypes;

        /// <summary>
        /// Creates a new filter
        /// </summary>
        /// <param name="allowedTypes">The types of the value fields that are offered</param>
        public ValueFieldTypeFilter(IEnumerable<SimMultiValueType> allowedTypes)
        {
            this.allowedTypes = allowedTypes.ToList();
        }

        /// <inheritdoc />
        protected override bool IsMatchInternal(SimMultiValue item)
        {
            return item != null && this.allowedTypes.Contains(item.MVType);
        }
    }
}
