namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The direction in which a rule writes the properties of a matched object
    /// </summary>
    public enum SimDataMappingDirection
    {
        /// <summary>
        /// The properties are written into consecutive columns of one row
        /// </summary>
        Horizontal = 0,
        /// <summary>
        /// The properties are written into consecutive rows of one column
        /// </summary>
        Vertical = 1,
    }
}
