using SIMULTAN.DataMapping;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Filter
{
    /// <summary>
    /// View model for editing <see cref="int"/>s
    /// </summary>
    public class FilterValueEditorIntVM : FilterValueEditorVM
    {
        /// <summary>
        /// Gets or sets the currently edited value
        /// </summary>
        public int IntValue
        {
            // The cast throws when the filter value is null or not a boxed int. A new filter
            // therefore needs an int default value.
            get => (int)Filter.Value;
            set => Filter.Value = value;
        }

        /// <summary>
        /// Creates a new instance of <see cref="FilterValueEditorIntVM"/>
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="serviceProvider"></param>
        public FilterValueEditorIntVM(SimDataMappingFilterBase filter, IServicesProvider serviceProvider) : base(filter, serviceProvider)
        {
        }

        /// <inheritdoc/>
        protected override void OnValueChanged()
        {
            NotifyPropertyChanged(nameof(IntValue));
            base.OnValueChanged();
        }
    }
}
