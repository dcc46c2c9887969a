namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The result of checking the parameters bound to a <see cref="SimCalculation"/>
    /// (<see cref="CalculationAlgorithms.ValidateCalculationParameters"/>)
    /// </summary>
    public enum CalculationValidationResult
    {
        /// <summary>
        /// The parameters may be bound
        /// </summary>
        Valid = 0,
        /// <summary>
        /// A parameter belongs neither to the component of the calculation nor to one of its (grand-)children
        /// </summary>
        ParameterNotInSubtree = 1,
        /// <summary>
        /// An input parameter is an output (<see cref="SimInfoFlow.Output"/>), or a return parameter is neither an
        /// output nor read and written (<see cref="SimInfoFlow.BiDirectional"/>)
        /// </summary>
        WrongInfoFlow = 2,
        /// <summary>
        /// A parameter is bound as input and as return parameter
        /// </summary>
        InputSameAsOutput = 3,
    }
}
