using SIMULTAN.Data.Geometry;
using System;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// A filter of a <see cref="SimDataMappingRuleVolume"/>
    /// </summary>
    public class SimDataMappingFilterVolume : SimDataMappingFilterBase<SimDataMappingVolumeFilterProperties>
    {
        /// <summary>
        /// Initializes a new instance of the SimDataMappingFilterVolume class
        /// </summary>
        /// <param name="property">The property the filter checks</param>
        /// <param name="value">The value to compare with (see <see cref="SimDataMappingVolumeFilterProperties"/> for its type)</param>
        public SimDataMappingFilterVolume(SimDataMappingVolumeFilterProperties property, object value) : base(property, value) { }

        /// <summary>
        /// Creates a copy of the filter
        /// </summary>
        /// <returns>The copy</returns>
        public SimDataMappingFilterVolume Clone()
        {
            return new SimDataMappingFilterVolume(this.Property, CloneValue());
        }

        /// <summary>
        /// Returns True when the volume passes the filter
        /// </summary>
        /// <param name="volume">The volume</param>
        /// <returns>True when the volume matches</returns>
        internal bool Match(Volume volume)
        {
            switch (this.Property)
            {
                case SimDataMappingVolumeFilterProperties.Name:
                    return MatchName(volume.Name);
                case SimDataMappingVolumeFilterProperties.FileIndex:
                    return this.Value is int key && volume.ModelGeometry?.Model?.File?.Key == key;
                case SimDataMappingVolumeFilterProperties.FileTag:
                    return MatchFileTag(volume.ModelGeometry?.Model?.File);
                default:
                    throw new NotSupportedException("Unsupported filter property");
            }
        }
    }
}
