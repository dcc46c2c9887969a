using SIMULTAN.Data.Components;

namespace SIMULTAN.UI.Filters
{
    /// <summary>
    /// Filter which lets every component pass except the one that is already associated (so that an object is not
    /// associated with the same component again)
    /// </summary>
    public class ComponentNotAssociatedFilter : ChainableFilter<SimComponent>
    {
        private SimComponent associatedComponent;

        /// <summary>
        /// Initializes a new instance of the ComponentNotAssociatedFilter class
        /// </summary>
        /// <param name="associatedComponent">The component that is already associated. When null, all components pass</param>
        /// <param name="chainedFilter">A filter which must also match, or null</param>
        public ComponentNotAssociatedFilter(SimComponent associatedComponent, IFilter<SimComponent> chainedFilter = null)
            : base(chainedFilter)
        {
            this.associatedComponent = associatedComponent;
        }

        /// <inheritdoc />
        protected override bool IsMatchInternal(SimComponent item)
        {
            return item != associatedComponent;
        }
    }
}
