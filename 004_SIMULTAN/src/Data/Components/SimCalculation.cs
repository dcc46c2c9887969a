using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// A calculation of a component: an expression over input symbols whose result is written into the return parameters.
    /// The input symbols are bound to <see cref="SimDoubleParameter"/>s of the component (or of its children)
    /// </summary>
    public class SimCalculation : SimNamedObject<SimComponentCollection>
    {
        #region Properties

        /// <summary>
        /// The expression. Setting it parses it: the input symbols are updated (new symbols are added unbound, symbols
        /// that are not used anymore are removed). An invalid expression sets <see cref="SimCalculationValidity.InvalidExpression"/>
        /// </summary>
        public string Expression
        {
            get { return expression; }
            set
            {
                if (expression != value)
                {
                    expression = value ?? string.Empty;
                    Parse();
                    NotifyPropertyChanged(nameof(Expression));
                }
            }
        }
        private string expression = string.Empty;
        private CalculationExpression parsedExpression;

        /// <summary>
        /// The input symbols of the expression and the parameters they are bound to
        /// </summary>
        public SimCalculationParameterCollection InputParams { get; }

        /// <summary>
        /// The return symbols and the parameters the result is written into
        /// </summary>
        public SimCalculationParameterCollection ReturnParams { get; }

        /// <summary>
        /// The errors of the calculation
        /// </summary>
        public SimCalculationValidity State
        {
            get { return state; }
            private set { if (state != value) { state = value; NotifyPropertyChanged(nameof(State)); } }
        }
        private SimCalculationValidity state;

        /// <summary>
        /// The component this calculation belongs to
        /// </summary>
        public SimComponent Component
        {
            get { return component; }
            internal set
            {
                if (component != value)
                {
                    component = value;
                    NotifyPropertyChanged(nameof(Component));
                }
            }
        }
        private SimComponent component;

        /// <summary>
        /// True when the calculation is edited as a vector (multi-value) calculation. Switching it off turns it back
        /// into a scalar calculation
        /// </summary>
        public bool IsMultiValueCalculation
        {
            get { return isMultiValueCalculation; }
            set { if (isMultiValueCalculation != value) { isMultiValueCalculation = value; NotifyPropertyChanged(nameof(IsMultiValueCalculation)); } }
        }
        private bool isMultiValueCalculation;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimCalculation class
        /// </summary>
        /// <param name="expression">The expression</param>
        /// <param name="name">The name of the calculation</param>
        /// <param name="inputParameters">Bindings of the input symbols (may be null). Symbols of the expression without
        /// binding are added unbound</param>
        /// <param name="returnParameters">The return symbols and their bindings (may be null)</param>
        public SimCalculation(string expression, string name, IDictionary<string, SimDoubleParameter> inputParameters,
            IDictionary<string, SimDoubleParameter> returnParameters)
        {
            this.Name = name;
            this.InputParams = new SimCalculationParameterCollection(this);
            this.ReturnParams = new SimCalculationParameterCollection(this);

            if (inputParameters != null)
            {
                foreach (var entry in inputParameters)
                    this.InputParams.Add(entry.Key, entry.Value);
            }
            if (returnParameters != null)
            {
                foreach (var entry in returnParameters)
                    this.ReturnParams.Add(entry.Key, entry.Value);
            }

            this.expression = expression ?? string.Empty;
            Parse();
        }

        /// <summary>
        /// Creates a copy of this calculation with the bindings translated through the given map (parameters without
        /// entry in the map stay bound to the same parameter)
        /// </summary>
        /// <param name="parameterMap">Maps original parameters to their copies</param>
        /// <returns>The copy</returns>
        internal SimCalculation Copy(IDictionary<SimBaseParameter, SimBaseParameter> parameterMap)
        {
            SimDoubleParameter Map(SimDoubleParameter p)
            {
                if (p != null && parameterMap.TryGetValue(p, out var mapped))
                    return mapped as SimDoubleParameter;
                return p;
            }

            return new SimCalculation(Expression, Name,
                InputParams.ToDictionary(x => x.Key, x => Map(x.Value)),
                ReturnParams.ToDictionary(x => x.Key, x => Map(x.Value)))
            {
                IsMultiValueCalculation = this.IsMultiValueCalculation,
            };
        }

        #endregion

        #region Parsing, State

        private void Parse()
        {
            try
            {
                parsedExpression = CalculationExpression.Parse(expression);
            }
            catch (CalculationParserException)
            {
                parsedExpression = null;
            }

            if (parsedExpression != null)
            {
                foreach (var unused in InputParams.Keys.Where(x => !parsedExpression.Symbols.Contains(x)).ToList())
                    InputParams.Remove(unused);
                foreach (var symbol in parsedExpression.Symbols.Where(x => !InputParams.ContainsKey(x)).ToList())
                    InputParams.Add(symbol, null);
            }

            UpdateState();
        }

        internal void OnParametersChanged()
        {
            UpdateState();
        }

        private void UpdateState()
        {
            var newState = SimCalculationValidity.Valid;
            if (parsedExpression == null)
                newState |= SimCalculationValidity.InvalidExpression;
            if (InputParams.Any(x => x.Value == null) || ReturnParams.Count == 0 || ReturnParams.Any(x => x.Value == null))
                newState |= SimCalculationValidity.ParameterNotBound;
            State = newState;
        }

        /// <summary>
        /// Throws when the parameter may not be bound: it has to belong to the component of the calculation or to one of
        /// its children
        /// </summary>
        /// <param name="parameter">The parameter (null is allowed and unbinds the symbol)</param>
        internal void CheckParameter(SimDoubleParameter parameter)
        {
            if (parameter == null || Component == null)
                return;

            for (var owner = parameter.Component; owner != null; owner = owner.Parent)
            {
                if (owner == Component)
                    return;
            }
            throw new ArgumentException("Only parameters of the calculation's component or of its children can be bound");
        }

        /// <summary>
        /// Removes a parameter from all bindings (the symbols stay, unbound)
        /// </summary>
        /// <param name="parameter">The parameter</param>
        internal void UnbindParameter(SimBaseParameter parameter)
        {
            if (!(parameter is SimDoubleParameter doubleParameter))
                return;

            foreach (var key in InputParams.Where(x => x.Value == doubleParameter).Select(x => x.Key).ToList())
                InputParams[key] = null;
            foreach (var key in ReturnParams.Where(x => x.Value == doubleParameter).Select(x => x.Key).ToList())
                ReturnParams[key] = null;
        }

        #endregion

        #region Execution

        /// <summary>
        /// Evaluates the expression with the values of the input parameters and writes the result into all return
        /// parameters
        /// </summary>
        /// <returns>The result</returns>
        /// <exception cref="InvalidOperationException">When the expression is invalid or a symbol is not bound</exception>
        public double Calculate()
        {
            if (State != SimCalculationValidity.Valid)
                throw new InvalidOperationException(string.Format("The calculation cannot be executed ({0})", State));

            var values = InputParams.ToDictionary(x => x.Key, x => x.Value.Value);
            var result = parsedExpression.Evaluate(values);

            foreach (var returnParameter in ReturnParams)
                returnParameter.Value.Value = result;

            return result;
        }

        #endregion
    }
}
