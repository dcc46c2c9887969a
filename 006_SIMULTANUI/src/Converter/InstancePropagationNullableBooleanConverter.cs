/*
 * Bridges the InstancePropagationNullableBoolean wrapper and a plain nullable bool in a binding.
 * Convert maps True, False and Intermediate to true, false and null. ConvertBack builds a new
 * wrapper from the target's value, each time with true as the second constructor argument.
 */
using SIMULTAN.UI.Utils;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SIMULTAN.UI.Converter
{
    /// <summary>
    /// Converter for converting a <see cref="InstancePropagationNullableBoolean"/> to a C# nullable Boolean
    /// </summary>
    /// <seealso cref="System.Windows.Data.IValueConverter" />
    public class InstancePropagationNullableBooleanConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is InstancePropagationNullableBoolean nullableBool)
            {
                switch (nullableBool.Value)
                {
                    case NullableBoolean.True:
                        return true;
                    case NullableBoolean.False:
                        return false;
                    case NullableBoolean.Intermediate:
                        // Intermediate becomes null, the third state of a nullable Boolean.
                        return null;
                }
            }

            // This return is reached for input that is not a wrapper and for any Value outside the
            // three cases above.
            return null;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // null maps back to Intermediate, the inverse of the Convert case.
            if (value is null) { return new InstancePropagationNullableBoolean(NullableBoolean.Intermediate, true); }

            if (value is bool b)
            {
                return b ? new InstancePropagationNullableBoolean(NullableBoolean.True, true) : new InstancePropagationNullableBoolean(NullableBoolean.False, true);
            }

            // Any other type, such as a string, is rejected with an exception instead of getting a
            // default.
            throw new ArgumentException("Value not of type bool");
        }
    }
}
