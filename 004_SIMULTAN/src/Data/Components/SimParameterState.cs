using System;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The state (errors) of a parameter
    /// </summary>
    [Flags]
    public enum SimParameterState
    {
        /// <summary>The parameter is valid</summary>
        Valid = 0,
        /// <summary>The last value could not be set because it was NaN</summary>
        ValueCouldNotBeSet_NaN = 1,
        /// <summary>The last value could not be set because it was outside of the min/max range</summary>
        ValueCouldNotBeSet_OutOfRange = 2,
        /// <summary>The parameter has the same name as a parameter in a referenced component and hides it</summary>
        HidesReference = 4,
        /// <summary>The parameter takes its value from a reference, but no referenced parameter was found</summary>
        ReferenceNotFound = 8,
        /// <summary>The value source of the parameter does not deliver a value</summary>
        InvalidSource = 16,
    }
}
