using System;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The errors of a <see cref="SimCalculation"/>
    /// </summary>
    [Flags]
    public enum SimCalculationValidity
    {
        /// <summary>The calculation can be executed</summary>
        Valid = 0,
        /// <summary>The expression cannot be parsed</summary>
        InvalidExpression = 1,
        /// <summary>An input or return symbol is not bound to a parameter</summary>
        ParameterNotBound = 2,
    }
}
