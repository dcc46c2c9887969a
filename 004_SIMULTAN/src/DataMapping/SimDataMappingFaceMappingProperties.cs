namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The properties a face rule writes
    /// </summary>
    public enum SimDataMappingFaceMappingProperties
    {
        /// <summary>
        /// The name of the face
        /// </summary>
        Name = 0,
        /// <summary>
        /// The id of the face in its geometry model
        /// </summary>
        ID = 1,
        /// <summary>
        /// The area of the face
        /// </summary>
        Area = 2,
        /// <summary>
        /// The incline of the normal in degrees (0 = horizontal normal, 90 = pointing up, -90 = pointing down)
        /// </summary>
        Normal_Incline = 3,
        /// <summary>
        /// The orientation of the normal in degrees (0 = north (-Z), 90 = east (+X))
        /// </summary>
        Normal_Orientation = 4,
    }
}
