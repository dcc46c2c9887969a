namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The direction in which information flows through a parameter
    /// </summary>
    public enum SimInfoFlow
    {
        /// <summary>
        /// The parameter is an input (set by the user)
        /// </summary>
        Input = 0,
        /// <summary>
        /// The parameter is a result (written by calculations)
        /// </summary>
        Output = 1,
        /// <summary>
        /// The parameter is read and written
        /// </summary>
        BiDirectional = 2,
        /// <summary>
        /// The value is taken from a parameter with the same name in a referenced component
        /// </summary>
        FromReference = 3,
        /// <summary>
        /// The value is set by a calculation of the component
        /// </summary>
        CalculationIn = 4,
        /// <summary>
        /// The value is set from outside the project (e.g., by a plugin or a data mapping)
        /// </summary>
        FromExternal = 5,
    }
}
