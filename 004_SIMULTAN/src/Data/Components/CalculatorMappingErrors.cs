namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The errors a <see cref="CalculatorMapping"/> may have
    /// </summary>
    public enum CalculatorMappingErrors
    {
        /// <summary>The calculator is the component that uses the mapping</summary>
        SelfReference,
        /// <summary>The calculator (and its children) has no calculation</summary>
        NoCalculation,
        /// <summary>The mapping writes no result back into the component</summary>
        NoOutputMappings,
        /// <summary>A parameter that receives a result is not an output</summary>
        InvalidParameterPropagation,
    }
}
