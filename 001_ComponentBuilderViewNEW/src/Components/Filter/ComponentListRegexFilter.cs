using ComponentBuilder.ViewNEW.Components.Assets;
using ComponentBuilder.ViewNEW.Components.Calculations;
using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.Parameters;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Utils;
using System;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;

namespace ComponentBuilder.ViewNEW.Components.Filter
{
    /// <summary>
    /// Filters <see cref="BaseComponentListVM"/>s for a regex expression
    /// </summary>
    public class ComponentListRegexFilter : BaseRegexFilter<BaseComponentListVM>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="ComponentListRegexFilter"/> class
        /// </summary>
        /// <param name="regex">The regex expression to use when filtering</param>
        /// <param name="chainedFilter">An optional next filter in the chain</param>
        public ComponentListRegexFilter(Regex regex, IFilter<BaseComponentListVM> chainedFilter = null) : base(regex, chainedFilter)
        {
        }

        /// <summary>
        /// Checks if the regex expression is matched against the filter settings
        /// </summary>
        /// <param name="componentListItem"></param>
        /// <returns></returns>
        protected override bool IsMatchInternal(BaseComponentListVM componentListItem)
        {
            // A null Filter means the pattern could not be compiled, so nothing matches rather
            // than everything.
            if (this.Filter is null) { return false; } // There was no valid regex Pattern -> filter doesn't match

            switch (componentListItem)
            {
                case ComponentListComponentVM cVM:
                    // A component also matches through the display name or key of any of its slot
                    // targets.
                    var inComponent = this.Filter.IsMatch(cVM.Name) || this.Filter.IsMatch(cVM.Description) || cVM.Component.Slots.Any(x => this.Filter.IsMatch(x.Target.GetDisplayName()) || this.Filter.IsMatch(x.Target.Key));

                    //Include ids while debugging
                    if (Debugger.IsAttached)
                    {
                        return inComponent || this.Filter.IsMatch(cVM.Component.Id.LocalId.ToString());
                    }
                    return inComponent;

                // Placeholders, slots and assets never match on their own. They stay visible only
                // when the tree keeps them because of matching children or parents.
                case ComponentListComponentPlaceholderVM _cPhVM:
                    return false;

                case ComponentListReferenceVM rVM:
                    var inReferenceSlot = this.Filter.IsMatch(rVM.Name) || this.Filter.IsMatch(rVM.Description) || this.Filter.IsMatch(rVM.Slot.SlotBase.Target.GetDisplayName()) || this.Filter.IsMatch(rVM.Slot.SlotBase.Target.Key);
                    //Include ids while debugging
                    if (Debugger.IsAttached)
                    {
                        return inReferenceSlot || this.Filter.IsMatch(rVM.Reference.TargetId.ToString());
                    }
                    return inReferenceSlot;

                case ComponentListReferencePlaceholderVM _rPhVM:
                    return false;

                case ComponentListSlotVM _slVM:
                    return false;

                case ComponentListCalculationVM caVM:
                    // Calculations match by name, and by id while debugging.
                    return (Debugger.IsAttached) ? this.Filter.IsMatch(caVM.Name) || this.Filter.IsMatch(caVM.Calculation.Id.ToString()) : this.Filter.IsMatch(caVM.Name);

                case BaseComponentListParameterVM pVM:
                    var inParameter = this.Filter.IsMatch(pVM.Name) || (pVM.Description != null && this.Filter.IsMatch(pVM.Description));
                    //Include ids while debugging
                    if (Debugger.IsAttached)
                    {
                        return inParameter || this.Filter.IsMatch(pVM.Parameter.Id.LocalId.ToString());
                    }
                    return inParameter;

                case ComponentListAssetVM _assetVM:
                    return false;

                // A new list item type needs its own case here, otherwise filtering throws.
                default: throw new NotSupportedException("This item type is not supported");
            };
        }
    }
}
