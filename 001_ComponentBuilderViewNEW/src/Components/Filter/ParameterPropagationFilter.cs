using SIMULTAN.Data.Components;
using SIMULTAN.UI.Filters;

namespace ComponentBuilder.ViewNEW.Components.Filter
{
    /// <summary>
    /// Filters <see cref="SimBaseParameter"/>s for a specific <see cref="SimInfoFlow"/>
    /// </summary>
    public class ParameterPropagationFilter : BaseFilter<SimBaseParameter>
    {
        private SimInfoFlow expected;

        /// <summary>
        /// Creates a new instance of the <see cref="ParameterPropagationFilter"/> class
        /// </summary>
        /// <param name="expected">The <see cref="SimInfoFlow"/> that the <see cref="SimBaseParameter"/> must have to pass the filter</param>
        public ParameterPropagationFilter(SimInfoFlow expected)
        {
            this.expected = expected;
        }

        /// <inheritdoc />
        protected override bool IsMatchInternal(SimBaseParameter item)
        {
            // A null parameter never matches, whatever the expected flow is.
            if (item is null) { return false; }

            return item.Propagation == this.expected;
        }
    }
}
