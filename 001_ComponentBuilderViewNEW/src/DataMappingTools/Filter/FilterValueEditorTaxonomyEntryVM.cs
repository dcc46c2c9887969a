using SIMULTAN.Data.Taxonomy;
using SIMULTAN.DataMapping;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Filter
{
    /// <summary>
    /// View model for editing <see cref="SimTaxonomyEntry"/>s
    /// </summary>
    internal class FilterValueEditorTaxonomyEntryVM : FilterValueEditorVM
    {
        /// <summary>
        /// Gets or sets the taxonomy entry of the filter
        /// </summary>
        public SimTaxonomyEntry TaxonomyEntry
        {
            get
            {
                if (Filter.Value != null)
                    return ((SimTaxonomyEntryReference)Filter.Value).Target;
                return null;
            }
            // Assigning null still stores a reference object, but one whose Target is null.
            set => Filter.Value = new SimTaxonomyEntryReference(value);
        }

        /// <summary>
        /// Creates a new instance of <see cref="FilterValueEditorTaxonomyEntryVM"/>
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="serviceProvider"></param>
        public FilterValueEditorTaxonomyEntryVM(SimDataMappingFilterBase filter, IServicesProvider serviceProvider) : base(filter, serviceProvider)
        {
        }

        /// <inheritdoc/>
        protected override void OnValueChanged()
        {
            NotifyPropertyChanged(nameof(TaxonomyEntry));
            base.OnValueChanged();
        }
    }
}
