/*
 * Exposes a filter's value as a nullable bool, reporting null when the filter has no value and
 * raising FilterValue changes whenever the filter's value changes.
 */
using SIMULTAN.DataMapping;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Filter
{
    internal class FilterValueEditorBooleanVM : FilterValueEditorVM
    {
        public bool? FilterValue
        {
            get
            {
                if (Filter.Value != null)
                    return (bool)Filter.Value;
                return null;
            }
            set
            {
                // Null input is ignored, so this editor cannot clear a filter value.
                if (value.HasValue)
                    Filter.Value = value.Value;
            }
        }

        public FilterValueEditorBooleanVM(SimDataMappingFilterBase filter, IServicesProvider serviceProvider) : base(filter, serviceProvider)
        {
        }

        protected override void OnValueChanged()
        {
            NotifyPropertyChanged(nameof(FilterValue));
            base.OnValueChanged();
        }
    }
}
