namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The properties a component filter checks
    /// </summary>
    public enum SimDataMappingComponentFilterProperties
    {
        /// <summary>
        /// The name matches a <see cref="System.Text.RegularExpressions.Regex"/>
        /// </summary>
        Name = 0,
        /// <summary>
        /// The slot (a <see cref="SIMULTAN.Data.Components.SimSlot"/>) equals the value; an empty extension matches every extension
        /// </summary>
        Slot = 1,
        /// <summary>
        /// The instance type of the component contains the value (a <see cref="SIMULTAN.Data.Components.SimInstanceType"/>)
        /// </summary>
        Type = 2,
        /// <summary>
        /// The realization state of the component equals the value (a bool)
        /// </summary>
        IsRealized = 3,
    }
}
