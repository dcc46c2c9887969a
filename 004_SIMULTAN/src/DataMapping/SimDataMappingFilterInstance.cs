using SIMULTAN.Data.Components;
using System;
using System.Linq;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// A filter of a <see cref="SimDataMappingRuleInstance"/>
    /// </summary>
    public class SimDataMappingFilterInstance : SimDataMappingFilterBase<SimDataMappingInstanceFilterProperties>
    {
        /// <summary>
        /// Initializes a new instance of the SimDataMappingFilterInstance class
        /// </summary>
        /// <param name="property">The property the filter checks</param>
        /// <param name="value">The value to compare with (see <see cref="SimDataMappingInstanceFilterProperties"/> for its type)</param>
        public SimDataMappingFilterInstance(SimDataMappingInstanceFilterProperties property, object value) : base(property, value) { }

        /// <summary>
        /// Creates a copy of the filter
        /// </summary>
        /// <returns>The copy</returns>
        public SimDataMappingFilterInstance Clone()
        {
            return new SimDataMappingFilterInstance(this.Property, CloneValue());
        }

        /// <summary>
        /// Returns True when the instance passes the filter
        /// </summary>
        /// <param name="instance">The instance</param>
        /// <returns>True when the instance matches</returns>
        internal bool Match(SimComponentInstance instance)
        {
            switch (this.Property)
            {
                case SimDataMappingInstanceFilterProperties.Name:
                    return MatchName(instance.Name);
                case SimDataMappingInstanceFilterProperties.InstanceType:
                    var type = this.Value is SimInstanceType t ? t : SimInstanceType.None;
                    return type == SimInstanceType.None || instance.Placements.Any(x => x.InstanceType == type);
                default:
                    throw new NotSupportedException("Unsupported filter property");
            }
        }
    }
}
