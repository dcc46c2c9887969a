using SIMULTAN.Data.Components;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SIMULTAN.UI.Converter
{
    /// <summary>
    /// Converts <see cref="SimInfoFlow"/> values to their coresponding string representation
    /// </summary>
    public class InfoFlowToCharConverter : IValueConverter
    {
        /// <summary>
        /// Symbols for each flow direction, internal so other code can reuse them. Every
        /// SimInfoFlow value must be present, because both Convert methods throw on a missing one.
        /// </summary>
        internal static readonly Dictionary<SimInfoFlow, string> AllValues = new Dictionary<SimInfoFlow, string>()
        {
            {SimInfoFlow.Input, "!"},
            {SimInfoFlow.Output, "?"},
            {SimInfoFlow.BiDirectional, "@"},
            {SimInfoFlow.FromReference, "\""},
            {SimInfoFlow.CalculationIn, "&" },
            {SimInfoFlow.FromExternal, "/" }
        };

        /// <summary>
        /// Isolated, static conversion, independent of binding data
        /// </summary>
        /// <param name="value">The value to convert to another representation.</param>
        /// <returns>The converted representation of the input</returns>
        public static string Convert(SimInfoFlow value)
        {
            // The static overload serves callers that have no binding context. Its output matches
            // the binding path.
            if (AllValues.TryGetValue(value, out var result))
            {
                return result;
            }

            // An unmapped value is treated as an error instead of returning null.
            throw new ArgumentException("Unable to find translation for value. Did you forget to add a new enum value to AllValues?");
        }

        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SimInfoFlow infoFlow)
            {
                // Only SimInfoFlow values reach the table lookup; any other input returns null.
                return Convert(infoFlow);
            }

            return null;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
