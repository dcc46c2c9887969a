using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Operations on <see cref="SimCalculation"/>s: checking bindings, replacing symbols, moving and copying
    /// </summary>
    public static class CalculationAlgorithms
    {
        /// <summary>
        /// Checks whether parameters may be bound to a calculation. The checks are made in this order: every parameter
        /// has to belong to the calculation's component or one of its (grand-)children, input parameters must not be
        /// outputs and return parameters have to be outputs (or read and written), and no parameter may be bound as
        /// input and as return parameter. Unbound symbols (null) are not checked
        /// </summary>
        /// <param name="calculation">The calculation</param>
        /// <param name="inputParameters">The input bindings to check</param>
        /// <param name="returnParameters">The return bindings to check</param>
        /// <returns>The first rule that is broken, or <see cref="CalculationValidationResult.Valid"/></returns>
        public static CalculationValidationResult ValidateCalculationParameters(SimCalculation calculation,
            IDictionary<string, SimDoubleParameter> inputParameters, IDictionary<string, SimDoubleParameter> returnParameters)
        {
            if (calculation == null)
                throw new ArgumentNullException(nameof(calculation));
            if (inputParameters == null)
                throw new ArgumentNullException(nameof(inputParameters));
            if (returnParameters == null)
                throw new ArgumentNullException(nameof(returnParameters));

            var inputs = inputParameters.Values.Where(x => x != null).ToList();
            var returns = returnParameters.Values.Where(x => x != null).ToList();

            if (calculation.Component != null && inputs.Concat(returns).Any(x => !IsInSubtree(x, calculation.Component)))
                return CalculationValidationResult.ParameterNotInSubtree;

            if (inputs.Any(x => x.Propagation == SimInfoFlow.Output) ||
                returns.Any(x => x.Propagation != SimInfoFlow.Output && x.Propagation != SimInfoFlow.BiDirectional))
                return CalculationValidationResult.WrongInfoFlow;

            if (inputs.Any(x => returns.Contains(x)))
                return CalculationValidationResult.InputSameAsOutput;

            return CalculationValidationResult.Valid;
        }

        /// <summary>
        /// Replaces an input symbol of the calculation's expression by a number. The symbol disappears from the
        /// input parameters
        /// </summary>
        /// <param name="calculation">The calculation</param>
        /// <param name="symbol">The input symbol</param>
        /// <param name="value">The number written instead of the symbol</param>
        public static void ReplaceParameter(SimCalculation calculation, string symbol, double value)
        {
            if (calculation == null)
                throw new ArgumentNullException(nameof(calculation));
            if (string.IsNullOrEmpty(symbol))
                throw new ArgumentException("The symbol may not be empty", nameof(symbol));

            // Whole identifiers only, and not function names (followed by "(")
            var pattern = @"(?<![\p{L}\p{N}_])" + Regex.Escape(symbol) + @"(?![\p{L}\p{N}_])(?!\s*\()";
            var number = "(" + value.ToString("R", CultureInfo.InvariantCulture) + ")";
            calculation.Expression = Regex.Replace(calculation.Expression, pattern, number);
        }

        /// <summary>
        /// Moves a calculation into another component. Bindings to parameters which do not belong to the new
        /// component or its (grand-)children are removed (the symbols stay)
        /// </summary>
        /// <param name="calculation">The calculation</param>
        /// <param name="target">The component which receives the calculation</param>
        public static void MoveCalculation(SimCalculation calculation, SimComponent target)
        {
            if (calculation == null)
                throw new ArgumentNullException(nameof(calculation));
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            if (calculation.Component == target)
                return;

            calculation.Component?.Calculations.Remove(calculation);
            target.Calculations.Add(calculation);
            UnbindOutsideSubtree(calculation);
        }

        /// <summary>
        /// Adds a copy of a calculation to a component. The copy is bound to the same parameters, except for those
        /// which do not belong to the component or its (grand-)children (these symbols stay unbound)
        /// </summary>
        /// <param name="calculation">The calculation</param>
        /// <param name="target">The component which receives the copy</param>
        /// <returns>The copy</returns>
        public static SimCalculation CopyCalculation(SimCalculation calculation, SimComponent target)
        {
            if (calculation == null)
                throw new ArgumentNullException(nameof(calculation));
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            var copy = calculation.Copy(new Dictionary<SimBaseParameter, SimBaseParameter>());
            target.Calculations.Add(copy);
            UnbindOutsideSubtree(copy);
            return copy;
        }

        private static void UnbindOutsideSubtree(SimCalculation calculation)
        {
            foreach (var parameters in new[] { calculation.InputParams, calculation.ReturnParams })
            {
                foreach (var key in parameters.Where(x => x.Value != null && !IsInSubtree(x.Value, calculation.Component))
                    .Select(x => x.Key).ToList())
                    parameters[key] = null;
            }
        }

        private static bool IsInSubtree(SimBaseParameter parameter, SimComponent root)
        {
            return parameter.Component != null &&
                (parameter.Component == root || ComponentStructure.IsDirectOrIndirectChildOf(parameter.Component, root));
        }
    }
}
