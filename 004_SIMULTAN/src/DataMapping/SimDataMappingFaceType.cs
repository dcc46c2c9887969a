namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The kind of a face, derived from the direction of its normal
    /// </summary>
    public enum SimDataMappingFaceType
    {
        /// <summary>
        /// No restriction
        /// </summary>
        None = 0,
        /// <summary>
        /// A face with an incline below 45 degrees
        /// </summary>
        Wall = 1,
        /// <summary>
        /// A face whose normal points downwards (incline of -45 degrees or less)
        /// </summary>
        Floor = 2,
        /// <summary>
        /// A face whose normal points upwards (incline of 45 degrees or more)
        /// </summary>
        Ceiling = 3,
        /// <summary>
        /// A floor or a ceiling
        /// </summary>
        FloorOrCeiling = 4,
        /// <summary>
        /// A wall facing north (orientation 315 to 45 degrees)
        /// </summary>
        North = 5,
        /// <summary>
        /// A wall facing east (orientation 45 to 135 degrees)
        /// </summary>
        East = 6,
        /// <summary>
        /// A wall facing south (orientation 135 to 225 degrees)
        /// </summary>
        South = 7,
        /// <summary>
        /// A wall facing west (orientation 225 to 315 degrees)
        /// </summary>
        West = 8,
    }
}
