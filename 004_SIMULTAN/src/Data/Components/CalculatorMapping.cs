using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Uses another component (the calculator) to compute values of a component: the input mappings copy values of the
    /// component into the calculator, the calculator's calculations run, the output mappings copy the results back
    /// </summary>
    public class CalculatorMapping : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The name of the mapping (unique in the component)
        /// </summary>
        public string Name
        {
            get { return name; }
            set { if (name != value) { name = value; NotifyPropertyChanged(nameof(Name)); } }
        }
        private string name;

        /// <summary>
        /// The component doing the calculation
        /// </summary>
        public SimComponent Calculator { get; }

        /// <summary>
        /// The values copied from the component into the calculator before the calculation
        /// </summary>
        public ObservableCollection<CalculatorParameterMapping> InputMapping { get; } = new ObservableCollection<CalculatorParameterMapping>();

        /// <summary>
        /// The results copied from the calculator back into the component
        /// </summary>
        public ObservableCollection<CalculatorParameterMapping> OutputMapping { get; } = new ObservableCollection<CalculatorParameterMapping>();

        #endregion

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// Initializes a new instance of the CalculatorMapping class
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="calculator">The calculator component</param>
        public CalculatorMapping(string name, SimComponent calculator)
        {
            this.name = name;
            this.Calculator = calculator ?? throw new ArgumentNullException(nameof(calculator));
        }

        /// <summary>
        /// Returns the errors of this mapping when used by <paramref name="dataComponent"/>
        /// </summary>
        /// <param name="dataComponent">The component using the mapping</param>
        /// <returns>The errors, empty when the mapping can be evaluated</returns>
        public IEnumerable<CalculatorMappingErrors> GetErrors(SimComponent dataComponent)
        {
            if (Calculator == dataComponent)
                yield return CalculatorMappingErrors.SelfReference;
            if (!HasCalculations(Calculator))
                yield return CalculatorMappingErrors.NoCalculation;
            if (OutputMapping.Count == 0)
                yield return CalculatorMappingErrors.NoOutputMappings;
            if (OutputMapping.Any(x => !IsOutput(x.DataParameter) || !IsOutput(x.CalculatorParameter)))
                yield return CalculatorMappingErrors.InvalidParameterPropagation;
        }

        private static bool IsOutput(SimBaseParameter parameter)
        {
            return parameter.Propagation == SimInfoFlow.BiDirectional || parameter.Propagation == SimInfoFlow.Output;
        }

        private static bool HasCalculations(SimComponent component)
        {
            return component.Calculations.Count > 0 || component.Components.Any(x => x.Component != null && HasCalculations(x.Component));
        }

        /// <summary>
        /// Copies the inputs into the calculator, runs its calculations and copies the results back. The values of the
        /// calculator's parameters are restored afterwards
        /// </summary>
        /// <param name="dataComponent">The component using the mapping</param>
        public void Evaluate(SimComponent dataComponent)
        {
            if (GetErrors(dataComponent).Any())
                throw new InvalidOperationException("The mapping has errors and cannot be evaluated");

            var saved = InputMapping.Select(x => x.CalculatorParameter).Concat(OutputMapping.Select(x => x.CalculatorParameter))
                .Distinct().ToDictionary(x => x, x => x.Value);

            foreach (var input in InputMapping)
                input.CalculatorParameter.Value = input.DataParameter.Value;

            Calculator.ExecuteAllCalculationChains();

            foreach (var output in OutputMapping)
                output.DataParameter.Value = output.CalculatorParameter.Value;

            foreach (var entry in saved)
                entry.Key.Value = entry.Value;
        }
    }
}
