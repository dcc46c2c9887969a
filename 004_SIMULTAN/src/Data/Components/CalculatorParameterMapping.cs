using System;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Joins a parameter of the data component with a parameter of the calculator component
    /// </summary>
    public class CalculatorParameterMapping
    {
        /// <summary>
        /// The parameter of the component that uses the calculator
        /// </summary>
        public SimDoubleParameter DataParameter { get; }

        /// <summary>
        /// The parameter of the calculator component
        /// </summary>
        public SimDoubleParameter CalculatorParameter { get; }

        /// <summary>
        /// Initializes a new instance of the CalculatorParameterMapping class
        /// </summary>
        /// <param name="dataParameter">The parameter of the data component</param>
        /// <param name="calculatorParameter">The parameter of the calculator</param>
        public CalculatorParameterMapping(SimDoubleParameter dataParameter, SimDoubleParameter calculatorParameter)
        {
            this.DataParameter = dataParameter ?? throw new ArgumentNullException(nameof(dataParameter));
            this.CalculatorParameter = calculatorParameter ?? throw new ArgumentNullException(nameof(calculatorParameter));
        }
    }
}
