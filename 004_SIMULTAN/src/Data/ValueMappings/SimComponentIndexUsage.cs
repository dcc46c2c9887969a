namespace SIMULTAN.Data.ValueMappings
{
    /// <summary>
    /// Tells how the index of an object (read from its component) addresses the table of a <see cref="SimValueMapping"/>
    /// </summary>
    public enum SimComponentIndexUsage
    {
        /// <summary>
        /// The index selects a row, the timeline steps through the columns of that row
        /// </summary>
        Row = 0,
        /// <summary>
        /// The index selects a column, the timeline steps through the rows of that column
        /// </summary>
        Column = 1,
    }
}
