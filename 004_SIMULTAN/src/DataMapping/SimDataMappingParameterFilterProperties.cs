namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The properties a parameter filter checks
    /// </summary>
    public enum SimDataMappingParameterFilterProperties
    {
        /// <summary>
        /// The name matches a <see cref="System.Text.RegularExpressions.Regex"/>
        /// </summary>
        Name = 0,
        /// <summary>
        /// The propagation equals the value (a <see cref="SIMULTAN.Data.Components.SimInfoFlow"/>)
        /// </summary>
        Propagation = 1,
        /// <summary>
        /// The category contains all flags of the value (a <see cref="SIMULTAN.Data.Components.SimCategory"/>)
        /// </summary>
        Category = 2,
        /// <summary>
        /// The unit equals the value (a string)
        /// </summary>
        Unit = 3,
    }
}
