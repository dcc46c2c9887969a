using ComponentBuilder.ViewNEW.Components.Components;
using SIMULTAN.UI.Filters;
using System;

namespace ComponentBuilder.ViewNEW.Components.Filter
{
    /// <summary>
    /// A filter that only allows <see cref="ComponentListComponentVM"/>s to be generated
    /// </summary>
    public class ComponentOnlyGenerationFilter : BaseFilter<Type>
    {
        /// <inheritdoc />
        protected override bool IsMatchInternal(Type componentListItem)
        {
            // Only the exact type counts. Subclasses of ComponentListComponentVM are rejected.
            if (componentListItem == typeof(ComponentListComponentVM)) { return true; }
            return false;
        }
    }
}
