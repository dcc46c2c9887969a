using SIMULTAN.Data.Components;
using System;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// A filter of a <see cref="SimDataMappingRuleParameter"/>
    /// </summary>
    public class SimDataMappingFilterParameter : SimDataMappingFilterBase<SimDataMappingParameterFilterProperties>
    {
        /// <summary>
        /// Initializes a new instance of the SimDataMappingFilterParameter class
        /// </summary>
        /// <param name="property">The property the filter checks</param>
        /// <param name="value">The value to compare with (see <see cref="SimDataMappingParameterFilterProperties"/> for its type)</param>
        public SimDataMappingFilterParameter(SimDataMappingParameterFilterProperties property, object value) : base(property, value) { }

        /// <summary>
        /// Creates a copy of the filter
        /// </summary>
        /// <returns>The copy</returns>
        public SimDataMappingFilterParameter Clone()
        {
            return new SimDataMappingFilterParameter(this.Property, CloneValue());
        }

        /// <summary>
        /// Returns True when the parameter passes the filter
        /// </summary>
        /// <param name="parameter">The parameter</param>
        /// <returns>True when the parameter matches</returns>
        internal bool Match(SimBaseParameter parameter)
        {
            switch (this.Property)
            {
                case SimDataMappingParameterFilterProperties.Name:
                    return MatchName(parameter.NameTaxonomyEntry?.GetDisplayName());
                case SimDataMappingParameterFilterProperties.Propagation:
                    return this.Value is SimInfoFlow propagation && parameter.Propagation == propagation;
                case SimDataMappingParameterFilterProperties.Category:
                    var category = this.Value is SimCategory c ? c : SimCategory.None;
                    return (parameter.Category & category) == category;
                case SimDataMappingParameterFilterProperties.Unit:
                    return (this.Value as string ?? string.Empty) == (SimDataMappingRuleParameter.GetUnit(parameter) ?? string.Empty);
                default:
                    throw new NotSupportedException("Unsupported filter property");
            }
        }
    }
}
