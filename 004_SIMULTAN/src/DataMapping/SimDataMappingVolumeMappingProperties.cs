namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The properties a volume rule writes
    /// </summary>
    public enum SimDataMappingVolumeMappingProperties
    {
        /// <summary>
        /// The name of the volume
        /// </summary>
        Name = 0,
        /// <summary>
        /// The id of the volume in its geometry model
        /// </summary>
        Id = 1,
        /// <summary>
        /// The volume
        /// </summary>
        Volume = 2,
        /// <summary>
        /// The (reference) floor area
        /// </summary>
        FloorArea = 3,
        /// <summary>
        /// The (reference) height
        /// </summary>
        Height = 4,
        /// <summary>
        /// The elevation of the ceiling
        /// </summary>
        CeilingElevation = 5,
        /// <summary>
        /// The elevation of the floor
        /// </summary>
        FloorElevation = 6,
    }
}
