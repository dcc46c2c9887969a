namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The properties a parameter rule writes
    /// </summary>
    public enum SimDataMappingParameterMappingProperties
    {
        /// <summary>
        /// The local id of the parameter
        /// </summary>
        ID = 0,
        /// <summary>
        /// The name of the parameter
        /// </summary>
        Name = 1,
        /// <summary>
        /// The value (see <see cref="SimDataMappingParameterRange"/>)
        /// </summary>
        Value = 2,
        /// <summary>
        /// The minimum value (numeric parameters)
        /// </summary>
        Min = 3,
        /// <summary>
        /// The maximum value (numeric parameters)
        /// </summary>
        Max = 4,
        /// <summary>
        /// The value as text
        /// </summary>
        TextValue = 5,
        /// <summary>
        /// The unit (numeric parameters)
        /// </summary>
        Unit = 6,
    }
}
