using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.Parameters;
using SIMULTAN.UI.Filters;
using System;

namespace ComponentBuilder.ViewNEW.Components.Filter
{
    /// <summary>
    /// A filter that allow <see cref="Type"/>s that are allowed to be generated
    /// </summary>
    public class ComponentListDefaultGenerationFilter : BaseFilter<Type>
    {
        /// <inheritdoc />
        protected override bool IsMatchInternal(Type componentListItem)
        {
            // Every item type is allowed to be generated.
            return true;
        }
    }
}
