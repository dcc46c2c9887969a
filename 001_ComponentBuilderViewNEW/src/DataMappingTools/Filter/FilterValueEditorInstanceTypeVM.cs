using SIMULTAN.Data.Components;
using SIMULTAN.DataMapping;
using SIMULTAN.UI.Controls.TypeEditors;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Filter
{
    /// <summary>
    /// View model for filtering <see cref="SimInstanceType"/>s
    /// </summary>
    public class FilterValueEditorInstanceTypeVM : FilterValueEditorVM
    {
        /// <summary>
        /// Gets or sets the <see cref="ComponentInstanceState"/>
        /// </summary>
        public ComponentInstanceState InstanceType
        {
            get
            {
                // Only the instance type is relevant here. The remaining constructor arguments are
                // fixed neutral placeholders.
                if (Filter.Value != null)
                    return new ComponentInstanceState((SimInstanceType)Filter.Value, SimInstanceType.None, SimInstanceType.None, false, false);
                return null;
            }
            // Setting null throws, because InstanceType is read from the value without a null
            // check.
            set => Filter.Value = value.InstanceType;
        }

        /// <summary>
        /// Creates a new instance of <see cref="FilterValueEditorInstanceTypeVM"/>
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="serviceProvider"></param>
        public FilterValueEditorInstanceTypeVM(SimDataMappingFilterBase filter, IServicesProvider serviceProvider) : base(filter, serviceProvider)
        {
        }

        /// <inheritdoc/>
        protected override void OnValueChanged()
        {
            NotifyPropertyChanged(nameof(InstanceType));
            base.OnValueChanged();
        }
    }
}
