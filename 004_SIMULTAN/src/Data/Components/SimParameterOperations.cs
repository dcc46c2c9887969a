using System;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The operations that may be performed on a parameter
    /// </summary>
    [Flags]
    public enum SimParameterOperations
    {
        /// <summary>No operation is allowed</summary>
        None = 0,
        /// <summary>The value (and the data that goes with it) may be edited</summary>
        EditValue = 1,
        /// <summary>The name may be changed</summary>
        Rename = 2,
        /// <summary>The parameter may be moved to another component</summary>
        Move = 4,
        /// <summary>The content description (taxonomy entry, category) may be changed</summary>
        SetContent = 8,
        /// <summary>The parameter may write into the parent component</summary>
        WriteParent = 16,
        /// <summary>The values of the parameter in the children are summed up into it (aggregation)</summary>
        AggregateSum = 32,
        /// <summary>All operations</summary>
        All = EditValue | Rename | Move | SetContent | WriteParent,
    }
}
