namespace GeometryViewer.View.Viewport
{
    /// <summary>
    /// Describes which parts of the selected geometry a rotation or scaling changes
    /// </summary>
    public enum GeometryTransformRange
    {
        /// <summary>
        /// Vertices and the proxy geometries attached to them are transformed
        /// </summary>
        All,
        /// <summary>
        /// Only vertices are transformed, the size and rotation of proxy geometries stay unchanged
        /// </summary>
        NoProxy,
    }
}
