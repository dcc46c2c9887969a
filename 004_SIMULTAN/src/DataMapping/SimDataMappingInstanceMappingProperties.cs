namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The properties an instance rule writes
    /// </summary>
    public enum SimDataMappingInstanceMappingProperties
    {
        /// <summary>
        /// The name of the instance
        /// </summary>
        Name = 0,
        /// <summary>
        /// The local id of the instance
        /// </summary>
        ID = 1,
    }
}
