namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// Which part of a parameter's value a parameter rule writes for the Value property
    /// </summary>
    public enum SimDataMappingParameterRange
    {
        /// <summary>
        /// The value of the parameter
        /// </summary>
        SingleValue = 0,
        /// <summary>
        /// The row of the value table the parameter points to
        /// </summary>
        CurrentRow = 1,
        /// <summary>
        /// The column of the value table the parameter points to
        /// </summary>
        CurrentColumn = 2,
        /// <summary>
        /// The whole value table the parameter points to
        /// </summary>
        Table = 3,
    }
}
