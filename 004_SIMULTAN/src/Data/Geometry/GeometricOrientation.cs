namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Orientation of a geometry relative to the element which contains it (e.g. an edge in an edge loop,
    /// a face in a volume). The numeric values can be used as signs.
    /// </summary>
    public enum GeometricOrientation
    {
        /// <summary>
        /// The orientation is not known (or not relevant)
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// The geometry is used in the direction it is defined in
        /// </summary>
        Forward = 1,
        /// <summary>
        /// The geometry is used against the direction it is defined in
        /// </summary>
        Backward = -1,
    }
}
