using System;
using System.Globalization;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// A parameter with a text value
    /// </summary>
    public class SimStringParameter : SimBaseParameter<string>
    {
        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimStringParameter class
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="value">The initial value</param>
        /// <param name="allowedOperations">The allowed operations</param>
        public SimStringParameter(string name, string value, SimParameterOperations allowedOperations = SimParameterOperations.All)
            : base(name, value, allowedOperations) { }

        /// <summary>
        /// Initializes a new instance of the SimStringParameter class as a copy of another parameter
        /// </summary>
        /// <param name="original">The parameter to copy</param>
        protected SimStringParameter(SimStringParameter original) : base(original) { }

        #endregion

        /// <inheritdoc />
        public override SimBaseParameter Clone()
        {
            return new SimStringParameter(this);
        }

        /// <inheritdoc />
        protected override string ConvertValue(object value)
        {
            return ConvertFromValue(value);
        }

        /// <summary>
        /// Converts any object to a text (invariant culture). Null becomes an empty text
        /// </summary>
        /// <param name="value">The object to convert</param>
        /// <returns>The converted value</returns>
        public static string ConvertFromValue(object value)
        {
            if (value == null)
                return string.Empty;
            if (value is IFormattable f)
                return f.ToString(null, CultureInfo.InvariantCulture);
            return value.ToString();
        }
    }
}
