using System;
using SIMULTAN.DataMapping;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Editing
{
    /// <summary>
    /// Utility class for creating view models for data mapping rules
    /// </summary>
    public static class RuleVMFactory
    {
        /// <summary>
        /// Creates a new <see cref="MappingRuleBaseVM"/> instance for a given rule type
        /// </summary>
        /// <param name="rule">The rule to model</param>
        /// <param name="editorVM">The editor</param>
        /// <param name="serviceProvider">The service provider</param>
        /// <returns>A new instance of <see cref="MappingRuleBaseVM"/>, with the specific type determined by the type of the <paramref name="rule"/></returns>
        /// <exception cref="NotSupportedException"></exception>
        public static MappingRuleBaseVM Create(ISimDataMappingRuleBase rule, DataMappingEditorVM editorVM, MappingRuleBaseVM parentVM, IServicesProvider serviceProvider)
        {
            // The type tests run in order, and the first match decides which view model is built.
            // A rule of any other type throws, so each new rule type must be added here.
            if (rule is SimDataMappingRuleComponent ruleComponent)
                return new MappingRuleComponentVM(ruleComponent, editorVM, parentVM, serviceProvider);
            else if (rule is SimDataMappingRuleParameter ruleParameter)
                return new MappingRuleParameterVM(ruleParameter, editorVM, parentVM, serviceProvider);
            else if (rule is SimDataMappingRuleInstance ruleInstance)
                return new MappingRuleInstanceVM(ruleInstance, editorVM, parentVM, serviceProvider);
            else if (rule is SimDataMappingRuleFace ruleFace)
                return new MappingRuleFaceVM(ruleFace, editorVM, parentVM, serviceProvider);
            else if (rule is SimDataMappingRuleVolume ruleVolume)
                return new MappingRuleVolumeVM(ruleVolume, editorVM, parentVM, serviceProvider);
            else
                throw new NotSupportedException("Unsupported rule type");
        }
    }
}
