namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The properties a component rule writes
    /// </summary>
    public enum SimDataMappingComponentMappingProperties
    {
        /// <summary>
        /// The local id of the component
        /// </summary>
        Id = 0,
        /// <summary>
        /// The name of the component
        /// </summary>
        Name = 1,
        /// <summary>
        /// The slot of the component in its parent (or its first slot for root components)
        /// </summary>
        Slot = 2,
    }
}
