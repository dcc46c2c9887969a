using SIMULTAN.Data.Taxonomy;
using System;
using System.Globalization;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// A parameter with an integer value, a unit and a value range
    /// </summary>
    public class SimIntegerParameter : SimBaseParameter<int>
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
        public int ValueMin
        {
            get { return valueMin; }
            set { if (valueMin != value) { valueMin = value; NotifyChanged(nameof(ValueMin)); } }
        }
        private int valueMin;

        /// <summary>
        /// The largest allowed value
        /// </summary>
        public int ValueMax
        {
            get { return valueMax; }
            set { if (valueMax != value) { valueMax = value; NotifyChanged(nameof(ValueMax)); } }
        }
        private int valueMax;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimIntegerParameter class without range limits
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="unit">The unit</param>
        /// <param name="value">The initial value</param>
        /// <param name="allowedOperations">The allowed operations</param>
        public SimIntegerParameter(string name, string unit, int value, SimParameterOperations allowedOperations = SimParameterOperations.All)
            : this(name, unit, value, int.MinValue, int.MaxValue, allowedOperations) { }

        /// <summary>
        /// Initializes a new instance of the SimIntegerParameter class
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="unit">The unit</param>
        /// <param name="value">The initial value</param>
        /// <param name="minValue">The smallest allowed value</param>
        /// <param name="maxValue">The largest allowed value</param>
        /// <param name="allowedOperations">The allowed operations</param>
        public SimIntegerParameter(string name, string unit, int value, int minValue, int maxValue,
            SimParameterOperations allowedOperations = SimParameterOperations.All)
            : base(name, value, allowedOperations)
        {
            this.unit = unit;
            this.valueMin = minValue;
            this.valueMax = maxValue;
        }

        /// <summary>
        /// Initializes a new instance of the SimIntegerParameter class as a copy of another parameter
        /// </summary>
        /// <param name="original">The parameter to copy</param>
        protected SimIntegerParameter(SimIntegerParameter original) : base(original)
        {
            this.unit = original.unit;
            this.valueMin = original.valueMin;
            this.valueMax = original.valueMax;
        }

        #endregion

        /// <inheritdoc />
        public override SimBaseParameter Clone()
        {
            return new SimIntegerParameter(this);
        }

        /// <inheritdoc />
        protected override SimParameterState AcceptValue(int value)
        {
            if (value < ValueMin || value > ValueMax)
                return SimParameterState.ValueCouldNotBeSet_OutOfRange;
            return SimParameterState.Valid;
        }

        /// <inheritdoc />
        protected override int ConvertValue(object value)
        {
            return ConvertFromValue(value);
        }

        /// <summary>
        /// Converts any object to an integer. Floating point numbers are rounded (and limited to the integer range),
        /// booleans become 1 or 0, texts are parsed (invariant culture), everything else becomes 0
        /// </summary>
        /// <param name="value">The object to convert</param>
        /// <returns>The converted value</returns>
        public static int ConvertFromValue(object value)
        {
            switch (value)
            {
                case null:
                    return 0;
                case int i:
                    return i;
                case bool b:
                    return b ? 1 : 0;
                case double d:
                    return FromDouble(d);
                case string s:
                    return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsed) ? FromDouble(parsed) : 0;
                case IConvertible c:
                    return FromDouble(c.ToDouble(CultureInfo.InvariantCulture));
                default:
                    return 0;
            }
        }

        private static int FromDouble(double value)
        {
            if (double.IsNaN(value))
                return 0;
            if (value >= int.MaxValue)
                return int.MaxValue;
            if (value <= int.MinValue)
                return int.MinValue;
            return (int)Math.Round(value);
        }
    }
}
