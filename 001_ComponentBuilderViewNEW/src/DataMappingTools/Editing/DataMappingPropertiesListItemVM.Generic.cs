/*
 * Binds one slot of a rule's property list to a combobox row. The getter finds the available entry
 * whose property equals the rule's entry at Index. The setter writes the chosen property straight
 * into that slot. Removing the row deletes that slot from the rule's list.
 */
using SIMULTAN.DataMapping;
using System.Collections.Generic;
using System.Linq;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Editing
{
    public class DataMappingPropertiesListItemVM<TRule,TProperty,TFilter> : DataMappingPropertiesListItemVM
        where TRule : SimDataMappingRuleBase<TProperty,TFilter>
        where TFilter : SimDataMappingFilterBase
    {
        private TRule rule;

        public DataMappingPropertiesListItemVM(TRule rule, int index, IEnumerable<DataMappingPropertyVM<TProperty>> availableProperties) : base(availableProperties, index)
        {
            this.rule = rule;
        }

        public override DataMappingPropertyVM SelectedProperty
        {
            get
            {
                // Returns null when no available entry matches the stored value, which leaves the
                // combobox showing no selection.
                return AvailableProperties.FirstOrDefault(x => ((DataMappingPropertyVM<TProperty>)x).Property.Equals(rule.Properties[Index]));
            }
            set
            {
                rule.Properties[Index] = ((DataMappingPropertyVM<TProperty>)value).Property;
                NotifyPropertyChanged("SelectedProperty");
            }
        }

        protected override void OnRemoveCommand()
        {
            rule.Properties.RemoveAt(Index);
        }

        public override void Invalidate()
        {
            NotifyPropertyChanged("SelectedProperty");
        }
    }
}
