namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Properties of geometry which can be the source of parameter values (see <see cref="SimGeometryParameterSource"/>)
    /// </summary>
    public enum SimGeometrySourceProperty
    {
        /// <summary>
        /// The length of an edge (the perimeter of a face, the floor perimeter of a volume)
        /// </summary>
        EdgeLength,
        /// <summary>
        /// The area of a face (the floor area of a volume)
        /// </summary>
        FaceArea,
        /// <summary>
        /// The compass direction of a face's normal in degrees (0 = +Z, 90 = +X), measured in the XZ plane
        /// </summary>
        FaceOrientation,
        /// <summary>
        /// The angle between a face's normal and the up direction (+Y) in degrees
        /// </summary>
        FaceIncline,
        /// <summary>
        /// The elevation of the floor of a volume
        /// </summary>
        VolumeFloorElevation,
        /// <summary>
        /// The elevation of the ceiling of a volume
        /// </summary>
        VolumeCeilingElevation,
        /// <summary>
        /// The clear height of a volume
        /// </summary>
        VolumeHeight,
        /// <summary>
        /// The floor area of a volume
        /// </summary>
        VolumeFloorArea,
        /// <summary>
        /// The enclosed volume of a volume
        /// </summary>
        VolumeVolume,
    }
}
