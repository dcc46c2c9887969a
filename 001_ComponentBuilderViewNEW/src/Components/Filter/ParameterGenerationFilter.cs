using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.Parameters;
using SIMULTAN.UI.Filters;
using System;

namespace ComponentBuilder.ViewNEW.Components.Filter
{
    /// <summary>
    /// A filter that only allows <see cref="ComponentListComponentVM"/>s and <see cref="BaseComponentListParameterVM"/>s to be generated
    /// </summary>
    public class ParameterGenerationFilter : BaseFilter<Type>
    {
        /// <inheritdoc />
        protected override bool IsMatchInternal(Type componentListItem)
        {
            // Exact type comparison: the derived parameter VM types do not equal
            // BaseComponentListParameterVM and are rejected.
            if (componentListItem == typeof(ComponentListComponentVM) || componentListItem == typeof(BaseComponentListParameterVM)) { return true; }
            return false;
        }
    }
}
