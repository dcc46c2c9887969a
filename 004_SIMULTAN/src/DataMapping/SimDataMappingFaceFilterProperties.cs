namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The properties a face filter checks
    /// </summary>
    public enum SimDataMappingFaceFilterProperties
    {
        /// <summary>
        /// The name matches a <see cref="System.Text.RegularExpressions.Regex"/>
        /// </summary>
        Name = 0,
        /// <summary>
        /// The face is of the <see cref="SimDataMappingFaceType"/> of the value
        /// </summary>
        FaceType = 1,
        /// <summary>
        /// The resource key of the geometry file equals the value (an int)
        /// </summary>
        FileId = 2,
        /// <summary>
        /// The geometry file carries the tag of the value (a <see cref="SIMULTAN.Data.Taxonomy.SimTaxonomyEntryReference"/>)
        /// </summary>
        FileTag = 3,
    }
}
