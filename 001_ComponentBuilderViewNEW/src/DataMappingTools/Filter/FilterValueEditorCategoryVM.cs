using SIMULTAN.Data.Components;
using SIMULTAN.DataMapping;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Filter
{
    /// <summary>
    /// View model for editing <see cref="SimCategory"/>s
    /// </summary>
    public class FilterValueEditorCategoryVM : FilterValueEditorVM
    {
        /// <summary>
        /// Gets or sets the currently edited category
        /// </summary>
        public SimCategory Category
        {
            get
            {
                if (Filter.Value != null)
                    return (SimCategory)Filter.Value;
                // SimCategory.None is shown while the filter has no value. The stored value stays
                // null until a category is chosen.
                return SimCategory.None;
            }
            set => Filter.Value = value;
        }

        /// <summary>
        /// Creates a new instance of <see cref="FilterValueEditorCategoryVM"/>
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="serviceProvider"></param>
        public FilterValueEditorCategoryVM(SimDataMappingFilterBase filter, IServicesProvider serviceProvider) : base(filter, serviceProvider)
        {
        }
    }
}
