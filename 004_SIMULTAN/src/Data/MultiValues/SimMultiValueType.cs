namespace SIMULTAN.Data.MultiValues
{
    /// <summary>
    /// The kinds of value fields (<see cref="SimMultiValue"/>)
    /// </summary>
    public enum SimMultiValueType
    {
        /// <summary>
        /// A three-dimensional field of values over an X, Y and Z axis (<see cref="SimMultiValueField3D"/>)
        /// </summary>
        Field3D = 0,
        /// <summary>
        /// A set of graphs in the XY plane, one or more per Z layer (<see cref="SimMultiValueFunction"/>)
        /// </summary>
        Function = 1,
        /// <summary>
        /// A table with named rows and columns (<see cref="SimMultiValueBigTable"/>)
        /// </summary>
        BigTable = 2,
    }
}
