using System;
using System.Globalization;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// A parameter with a boolean value
    /// </summary>
    public class SimBoolParameter : SimBaseParameter<bool>
    {
        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimBoolParameter class
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="value">The initial value</param>
        /// <param name="allowedOperations">The allowed operations</param>
        public SimBoolParameter(string name, bool value, SimParameterOperations allowedOperations = SimParameterOperations.All)
            : base(name, value, allowedOperations) { }

        /// <summary>
        /// Initializes a new instance of the SimBoolParameter class as a copy of another parameter
        /// </summary>
        /// <param name="original">The parameter to copy</param>
        protected SimBoolParameter(SimBoolParameter original) : base(original) { }

        #endregion

        /// <inheritdoc />
        public override SimBaseParameter Clone()
        {
            return new SimBoolParameter(this);
        }

        /// <inheritdoc />
        protected override bool ConvertValue(object value)
        {
            return ConvertFromValue(value);
        }

        /// <summary>
        /// Converts any object to a boolean. Numbers are true when they are not 0, texts when they read "true" or a
        /// number other than 0, everything else is false
        /// </summary>
        /// <param name="value">The object to convert</param>
        /// <returns>The converted value</returns>
        public static bool ConvertFromValue(object value)
        {
            switch (value)
            {
                case bool b:
                    return b;
                case string s:
                    if (bool.TryParse(s, out var parsedBool))
                        return parsedBool;
                    return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsed) && parsed != 0.0;
                case IConvertible c:
                    return c.ToDouble(CultureInfo.InvariantCulture) != 0.0;
                default:
                    return false;
            }
        }
    }
}
