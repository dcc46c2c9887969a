namespace GeometryViewer.View.Viewport
{
    /// <summary>
    /// The interaction state of a <see cref="GeometryTransformOperation"/>
    /// </summary>
    public enum TransformInteractionModeEnum
    {
        /// <summary>
        /// No transformation is running
        /// </summary>
        None,
        /// <summary>
        /// The geometry follows the mouse or the typed values
        /// </summary>
        Transform,
        /// <summary>
        /// The user picks the point the transformation is measured from
        /// </summary>
        SetReferencePoint,
    }
}
