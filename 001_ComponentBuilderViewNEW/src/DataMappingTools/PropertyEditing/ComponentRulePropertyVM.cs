/*
 * Property-grid view model for a component mapping rule. It exposes the rule's traversal strategy
 * as an editable property and refreshes that property when the rule reports a change.
 */
using Resources = SIMULTAN.Lang;
using SIMULTAN.DataMapping;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ComponentBuilder.ViewNEW.DataMappingTools.PropertyEditing
{
    public class ComponentRulePropertyVM : RulePropertyBaseVM
    {
        [DisplayName(nameof(Resources.CM_DMRULE_PROPERTY_TRAVERSALSTRATEGY))]
        [Category(nameof(Resources.CM_DMRULE_CATEGORY_TRAVERSAL))]
        [LogicalSortKey("A", "B")]
        [EditorTemplate("EditorTemplate_TraversalStrategy", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/DataMappingTools/PropertyEditorTemplates.xaml")]
        [IsExpanded(false, true)]
        public SimDataMappingRuleTraversalStrategy Strategy
        {
            // The cast relies on the rule passed to the constructor, which is typed as
            // SimDataMappingRuleComponent.
            get => ((SimDataMappingRuleComponent)Rule).TraversalStrategy;
            set
            {
                // Writes only on a real change, so setting the same value leaves the rule
                // untouched.
                if (((SimDataMappingRuleComponent)Rule).TraversalStrategy != value)
                    ((SimDataMappingRuleComponent)Rule).TraversalStrategy = value;
            }
        }

        public ComponentRulePropertyVM(SimDataMappingRuleComponent rule) : base(rule) { }

        protected override void RulePropertyChanged(string property)
        {
            // Turns the rule's TraversalStrategy notification into one for Strategy, the name the
            // grid binds to.
            if (property == nameof(SimDataMappingRuleComponent.TraversalStrategy))
                NotifyPropertyChanged(nameof(Strategy));
        }
    }
}
