using SIMULTAN.Data.MultiValues;

namespace SIMULTAN.UI.Converter
{
    /// <summary>
    /// Converts a value field to the <see cref="SimMultiValueType"/> of its kind
    /// </summary>
    public static class MVToEnumConverter
    {
        /// <summary>
        /// Returns the kind of a value field
        /// </summary>
        /// <param name="multiValue">The value field</param>
        /// <returns>The kind of the value field (a table, a function or a 3D field)</returns>
        public static SimMultiValueType Convert(SimMultiValue multiValue)
        {
            return multiValue.MVType;
        }
    }
}
