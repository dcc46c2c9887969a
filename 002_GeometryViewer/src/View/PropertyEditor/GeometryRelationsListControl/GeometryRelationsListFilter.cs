namespace GeometryViewer.View.PropertyEditor.GeometryRelationsListControl
{
    /// <summary>
    /// Selects which geometry relations of a geometry a relations list shows
    /// </summary>
    public enum GeometryRelationsListFilter
    {
        /// <summary>
        /// Relations which start at the geometry (the geometry is their source)
        /// </summary>
        Source,
        /// <summary>
        /// Relations which end at the geometry (the geometry is their target)
        /// </summary>
        Target,
    }
}
