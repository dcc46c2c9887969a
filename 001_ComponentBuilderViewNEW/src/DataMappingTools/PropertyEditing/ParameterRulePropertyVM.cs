/*
 * Property-grid view model for a parameter mapping rule. It exposes the rule's parameter range and
 * refreshes that property when the rule changes it.
 */
using Resources = SIMULTAN.Lang;
using SIMULTAN.DataMapping;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ComponentBuilder.ViewNEW.DataMappingTools.PropertyEditing
{
    public class ParameterRulePropertyVM : RulePropertyBaseVM
    {
        [DisplayName(nameof(Resources.CM_DMRULE_PROPERTY_PARAMRANGE))]
        [Category(nameof(Resources.CM_DMRULE_CATEGORY_GENERAL))]
        [LogicalSortKey("Z", "A")]
        [IsExpanded(false, true)] 
        public SimDataMappingParameterRange Range
        {
            get => ((SimDataMappingRuleParameter)Rule).ParameterRange;
            set
            {
                // Assigns only on change, so setting the same range again leaves the rule
                // untouched.
                if (((SimDataMappingRuleParameter)Rule).ParameterRange != value)
                    ((SimDataMappingRuleParameter)Rule).ParameterRange = value;
            }
        }

        public ParameterRulePropertyVM(SimDataMappingRuleParameter rule) : base(rule) {}

        protected override void RulePropertyChanged(string property)
        {
            // Maps the rule's ParameterRange notification to the Range property that the grid
            // shows.
            if (property == nameof(SimDataMappingRuleParameter.ParameterRange))
                NotifyPropertyChanged(nameof(Range));
        }
    }
}
