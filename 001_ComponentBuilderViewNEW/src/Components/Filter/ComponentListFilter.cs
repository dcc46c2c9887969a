using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.Parameters;
using SIMULTAN.Data.Components;
using SIMULTAN.UI.Filters;

namespace ComponentBuilder.ViewNEW.Components.Filter
{
    /// <summary>
    /// A filter that matches <see cref="SimComponent"/> and <see cref="SimBaseParameter"/>s.
    /// </summary>
    public class ComponentListFilter : ChainableFilter<BaseComponentListVM>
    {
        private IFilter<SimComponent> componentFilter;
        private IFilter<SimBaseParameter> parameterFilter;

        /// <summary>
        /// Creates a new instance of the <see cref="ComponentListFilter"/> class
        /// </summary>
        /// <param name="componentFilter">The <see cref="IFilter{T}"/> for <see cref="SimComponent"/> that specifies which components are returned by this filter</param>
        /// <param name="parameterFilter">The <see cref="IFilter{T}"/> for <see cref="SimBaseParameter"/> that specifies which parameters are returned by this filter</param>
        /// <param name="chainedFilter">An optional next filter in the chain</param>
        public ComponentListFilter(IFilter<SimComponent> componentFilter, IFilter<SimBaseParameter> parameterFilter, IFilter<BaseComponentListVM> chainedFilter = null) : base(chainedFilter)
        {
            this.componentFilter = componentFilter;
            this.parameterFilter = parameterFilter;
        }

        /// <inheritdoc/>
        protected override bool IsMatchInternal(BaseComponentListVM item)
        {
            // A component item is decided only by the component filter, and a parameter item only
            // by the parameter filter. A null filter makes every item of that kind fail, as does
            // any other item type.
            if (componentFilter != null)
            {
                if (item is ComponentListComponentVM componentItem)
                {
                    return componentFilter.IsMatch(componentItem.Component);
                }
            }
            if (parameterFilter != null)
            {
                if (item is BaseComponentListParameterVM parameterItem)
                {
                    return parameterFilter.IsMatch(parameterItem.Parameter);
                }
            }
            // Items that are neither components nor parameters, such as slots or assets, never
            // match here.
            return false;
        }

        /// <inheritdoc/>
        public override bool IsExpansionPreserving => false; //We don't want our nice expander states destroyed
    }
}
