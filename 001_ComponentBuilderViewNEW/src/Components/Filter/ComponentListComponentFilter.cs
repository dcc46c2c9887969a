using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.Parameters;
using SIMULTAN.Data.Components;
using SIMULTAN.UI.Filters;
using System;

namespace ComponentBuilder.ViewNEW.Components.Filter
{
    /// <summary>
    /// A filter that matches <see cref="SimComponent"/>s in a <see cref="ComponentListVM"/>.
    /// </summary>
    public class ComponentListComponentFilter : ComponentListFilter
    {
        /// <summary>
        /// Creates a new instance of the <see cref="ComponentListComponentFilter"/> class
        /// </summary>
        /// <param name="componentFilter">The <see cref="IFilter{T}"/> for <see cref="SimComponent"/> that specifies which components are returned by this filter</param>
        /// <param name="chainedFilter">An optional next filter in the chain</param>
        public ComponentListComponentFilter(IFilter<SimComponent> componentFilter, IFilter<BaseComponentListVM> chainedFilter = null) : base(componentFilter, null, chainedFilter)
        {
            // The check runs after the base constructor has already stored the filter, and it is
            // passed no parameter filter, so only component items can match.
            if (componentFilter == null) { throw new ArgumentNullException(nameof(componentFilter)); }
        }
    }
}
