namespace GeometryViewer.View
{
    /// <summary>
    /// The input modes of the <see cref="ScaleInputWindowVM"/>
    /// </summary>
    public enum ScaleModeEnum
    {
        /// <summary>
        /// One factor scales along all world axes
        /// </summary>
        Uniform,
        /// <summary>
        /// One factor scales within the view plane of the camera
        /// </summary>
        Uniform2D,
        /// <summary>
        /// Separate factors along the X, Y and Z world axes
        /// </summary>
        NonUniform,
    }
}
