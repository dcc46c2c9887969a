using SIMULTAN.Data.Taxonomy;
using System;
using System.Globalization;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// A parameter with a floating point value, a unit and a value range
    /// </summary>
    public class SimDoubleParameter : SimBaseParameter<double>
    {
        #region Properties

        /// <summary>
        /// The unit of the value
        /// </summary>
        public string Unit
        {
            get { return unit; }
            set { if (unit != value) { unit = value; NotifyChanged(nameof(Unit)); } }
        }
        private string unit;

        /// <summary>
        /// The smallest allowed value
        /// </summary>
        public double ValueMin
        {
            get { return valueMin; }
            set { if (valueMin != value) { valueMin = value; NotifyChanged(nameof(ValueMin)); } }
        }
        private double valueMin;

        /// <summary>
        /// The largest allowed value
        /// </summary>
        public double ValueMax
        {
            get { return valueMax; }
            set { if (valueMax != value) { valueMax = value; NotifyChanged(nameof(ValueMax)); } }
        }
        private double valueMax;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimDoubleParameter class without range limits
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="unit">The unit</param>
        /// <param name="value">The initial value</param>
        /// <param name="allowedOperations">The allowed operations</param>
        public SimDoubleParameter(string name, string unit, double value, SimParameterOperations allowedOperations = SimParameterOperations.All)
            : this(name, unit, value, double.NegativeInfinity, double.PositiveInfinity, allowedOperations) { }

        /// <summary>
        /// Initializes a new instance of the SimDoubleParameter class
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="unit">The unit</param>
        /// <param name="value">The initial value</param>
        /// <param name="minValue">The smallest allowed value</param>
        /// <param name="maxValue">The largest allowed value</param>
        /// <param name="allowedOperations">The allowed operations</param>
        public SimDoubleParameter(string name, string unit, double value, double minValue, double maxValue,
            SimParameterOperations allowedOperations = SimParameterOperations.All)
            : base(name, value, allowedOperations)
        {
            this.unit = unit;
            this.valueMin = minValue;
            this.valueMax = maxValue;
        }

        /// <summary>
        /// Initializes a new instance of the SimDoubleParameter class named by a taxonomy entry
        /// </summary>
        /// <param name="nameTaxonomyEntry">The taxonomy entry naming the parameter</param>
        /// <param name="unit">The unit</param>
        /// <param name="value">The initial value</param>
        /// <param name="allowedOperations">The allowed operations</param>
        public SimDoubleParameter(SimTaxonomyEntry nameTaxonomyEntry, string unit, double value,
            SimParameterOperations allowedOperations = SimParameterOperations.All)
            : base(nameTaxonomyEntry, value, allowedOperations)
        {
            this.unit = unit;
            this.valueMin = double.NegativeInfinity;
            this.valueMax = double.PositiveInfinity;
        }

        /// <summary>
        /// Initializes a new instance of the SimDoubleParameter class as a copy of another parameter
        /// </summary>
        /// <param name="original">The parameter to copy</param>
        protected SimDoubleParameter(SimDoubleParameter original) : base(original)
        {
            this.unit = original.unit;
            this.valueMin = original.valueMin;
            this.valueMax = original.valueMax;
        }

        #endregion

        /// <inheritdoc />
        public override SimBaseParameter Clone()
        {
            return new SimDoubleParameter(this);
        }

        /// <inheritdoc />
        protected override SimParameterState AcceptValue(double value)
        {
            if (double.IsNaN(value))
                return SimParameterState.ValueCouldNotBeSet_NaN;
            if (value < ValueMin || value > ValueMax)
                return SimParameterState.ValueCouldNotBeSet_OutOfRange;
            return SimParameterState.Valid;
        }

        /// <inheritdoc />
        protected override double ConvertValue(object value)
        {
            return ConvertFromValue(value);
        }

        /// <summary>
        /// Converts any object to a double. Numbers are converted, booleans become 1 or 0, texts are parsed
        /// (invariant culture), everything else becomes 0
        /// </summary>
        /// <param name="value">The object to convert</param>
        /// <returns>The converted value</returns>
        public static double ConvertFromValue(object value)
        {
            switch (value)
            {
                case null:
                    return 0.0;
                case double d:
                    return d;
                case bool b:
                    return b ? 1.0 : 0.0;
                case string s:
                    return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsed) ? parsed : 0.0;
                case IConvertible c:
                    return c.ToDouble(CultureInfo.InvariantCulture);
                default:
                    return 0.0;
            }
        }
    }
}
