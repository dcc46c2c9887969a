namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The properties an instance filter checks
    /// </summary>
    public enum SimDataMappingInstanceFilterProperties
    {
        /// <summary>
        /// The name matches a <see cref="System.Text.RegularExpressions.Regex"/>
        /// </summary>
        Name = 0,
        /// <summary>
        /// One of the placements has the instance type of the value (a <see cref="SIMULTAN.Data.Components.SimInstanceType"/>)
        /// </summary>
        InstanceType = 1,
    }
}
