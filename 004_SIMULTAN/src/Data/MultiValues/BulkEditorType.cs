namespace SIMULTAN.Data.MultiValues
{
    /// <summary>
    /// How a bulk edit changes the row or column headers of a <see cref="SimMultiValueBigTable"/>
    /// </summary>
    public enum BulkEditorType
    {
        /// <summary>
        /// The headers are numbered: a start value, increased by a step from header to header
        /// </summary>
        IncreaseValue,
        /// <summary>
        /// All headers get the same name
        /// </summary>
        ValueForAll,
    }

    /// <summary>
    /// Which headers of a <see cref="SimMultiValueBigTable"/> a bulk edit changes
    /// </summary>
    public enum BulkEditorTargetType
    {
        /// <summary>
        /// The column headers
        /// </summary>
        ColumnHeaders,
        /// <summary>
        /// The row headers
        /// </summary>
        RowHeaders,
        /// <summary>
        /// Column and row headers
        /// </summary>
        All_Headers,
    }
}
