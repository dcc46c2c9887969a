using SIMULTAN.DataMapping;
using SIMULTAN.UI;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Filter
{
    /// <summary>
    /// View model for editing <see cref="string"/>s
    /// </summary>
    public class FilterValueEditorStringVM : FilterValueEditorVM
    {
        /// <summary>
        /// Gets or sets the string this view model edits
        /// </summary>
        public string StringValue
        {
            // The cast throws if the filter holds a value that is not a string. A null value gives
            // null.
            get => (string)Filter.Value;
            set => Filter.Value = value;
        }

        /// <summary>
        /// Creates a new instance of <see cref="FilterValueEditorStringVM"/>
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="serviceProvider"></param>
        public FilterValueEditorStringVM(SimDataMappingFilterBase filter, IServicesProvider serviceProvider) : base(filter, serviceProvider)
        {
        }

        /// <inheritdoc/>
        protected override void OnValueChanged()
        {
            NotifyPropertyChanged(nameof(StringValue));
            base.OnValueChanged();
        }
    }
}
