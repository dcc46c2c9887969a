namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The kinds of warnings raised while executing a mapping
    /// </summary>
    public enum SimDataMappingWarningType
    {
        /// <summary>
        /// A cell was written more than once, the later value replaced the earlier one
        /// </summary>
        DataWasOverriden = 0,
    }
}
