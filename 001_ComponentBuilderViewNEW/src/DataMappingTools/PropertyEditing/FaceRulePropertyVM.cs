/*
 * Property-grid view model for a face mapping rule that adds nothing to its base.
 */
using SIMULTAN.DataMapping;

namespace ComponentBuilder.ViewNEW.DataMappingTools.PropertyEditing
{
    public class FaceRulePropertyVM : RulePropertyBaseVM
    {
        public FaceRulePropertyVM(SimDataMappingRuleFace rule) : base (rule) { }
    }
}
