namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The properties a volume filter checks
    /// </summary>
    public enum SimDataMappingVolumeFilterProperties
    {
        /// <summary>
        /// The name matches a <see cref="System.Text.RegularExpressions.Regex"/>
        /// </summary>
        Name = 0,
        /// <summary>
        /// The resource key of the geometry file equals the value (an int)
        /// </summary>
        FileIndex = 1,
        /// <summary>
        /// The geometry file carries the tag of the value (a <see cref="SIMULTAN.Data.Taxonomy.SimTaxonomyEntryReference"/>)
        /// </summary>
        FileTag = 2,
    }
}
