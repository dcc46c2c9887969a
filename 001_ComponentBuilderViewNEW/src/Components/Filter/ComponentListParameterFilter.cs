using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.Parameters;
using SIMULTAN.UI.Filters;

namespace ComponentBuilder.ViewNEW.Components.Filter
{
    /// <summary>
    /// A filter that matches <see cref="BaseComponentListParameterVM"/>
    /// </summary>
    public class ComponentListParameterFilter : BaseFilter<BaseComponentListVM>
    {
        /// <inheritdoc />
        protected override bool IsMatchInternal(BaseComponentListVM item)
        {
            // Everything that is not a parameter VM, components included, is rejected.
            return item is BaseComponentListParameterVM; // Only parameters are allowed
        }

        /// <inheritdoc />
        public override bool IsExpansionPreserving => false; //We don't want our nice expander states destroyed
    }
}
