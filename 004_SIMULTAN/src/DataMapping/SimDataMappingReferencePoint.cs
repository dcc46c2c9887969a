namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The corner of a written block at which the next block starts
    /// </summary>
    public enum SimDataMappingReferencePoint
    {
        /// <summary>
        /// The next block starts in the first row of the block, right of it
        /// </summary>
        TopRight = 0,
        /// <summary>
        /// The next block starts in the first column of the block, below it
        /// </summary>
        BottomLeft = 1,
    }
}
