using SIMULTAN.Data.Components;

namespace SIMULTAN.UI.Filters
{
    /// <summary>
    /// Filter which lets components pass whose <see cref="SimComponent.InstanceType"/> contains an instance type
    /// </summary>
    public class InstanceTypeFilter : ChainableFilter<SimComponent>
    {
        private SimInstanceType instanceType;

        /// <summary>
        /// Initializes a new instance of the InstanceTypeFilter class
        /// </summary>
        /// <param name="instanceType">The instance type a component must have</param>
        /// <param name="chainedFilter">A filter which must also match, or null</param>
        public InstanceTypeFilter(SimInstanceType instanceType, IFilter<SimComponent> chainedFilter = null)
            : base(chainedFilter)
        {
            this.instanceType = instanceType;
        }

        /// <inheritdoc />
        protected override bool IsMatchInternal(SimComponent item)
        {
            return item.InstanceType.HasFlag(instanceType);
        }
    }
}
