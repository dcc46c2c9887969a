using SIMULTAN.Data.Components;
using System;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// A filter of a <see cref="SimDataMappingRuleComponent"/>
    /// </summary>
    public class SimDataMappingFilterComponent : SimDataMappingFilterBase<SimDataMappingComponentFilterProperties>
    {
        /// <summary>
        /// Initializes a new instance of the SimDataMappingFilterComponent class
        /// </summary>
        /// <param name="property">The property the filter checks</param>
        /// <param name="value">The value to compare with (see <see cref="SimDataMappingComponentFilterProperties"/> for its type)</param>
        public SimDataMappingFilterComponent(SimDataMappingComponentFilterProperties property, object value) : base(property, value) { }

        /// <summary>
        /// Creates a copy of the filter
        /// </summary>
        /// <returns>The copy</returns>
        public SimDataMappingFilterComponent Clone()
        {
            return new SimDataMappingFilterComponent(this.Property, CloneValue());
        }

        /// <summary>
        /// Returns True when the component passes the filter
        /// </summary>
        /// <param name="component">The component</param>
        /// <returns>True when the component matches</returns>
        internal bool Match(SimComponent component)
        {
            switch (this.Property)
            {
                case SimDataMappingComponentFilterProperties.Name:
                    return MatchName(component.Name);
                case SimDataMappingComponentFilterProperties.Slot:
                    if (!(this.Value is SimSlot slot) || !slot.IsValid)
                        return true;
                    if (component.ParentContainer != null)
                        return MatchSlot(slot, component.ParentContainer.Slot);
                    foreach (var rootSlot in component.Slots)
                        if (rootSlot.Target == slot.SlotBase.Target)
                            return true;
                    return false;
                case SimDataMappingComponentFilterProperties.Type:
                    var type = this.Value is SimInstanceType t ? t : SimInstanceType.None;
                    return (component.InstanceType & type) == type;
                case SimDataMappingComponentFilterProperties.IsRealized:
                    return this.Value is bool isRealized && component.InstanceState.IsRealized == isRealized;
                default:
                    throw new NotSupportedException("Unsupported filter property");
            }
        }

        private static bool MatchSlot(SimSlot filterSlot, SimSlot slot)
        {
            return slot.SlotBase != null && slot.SlotBase.Target == filterSlot.SlotBase.Target &&
                (string.IsNullOrEmpty(filterSlot.SlotExtension) || filterSlot.SlotExtension == slot.SlotExtension);
        }
    }
}
