using System;
using System.Globalization;
using System.Windows.Data;

namespace SIMULTAN.UI.Converter
{
    /// <summary>
    /// Converts an enum type to the values of the enum (for example the values a combo box offers)
    /// </summary>
    public class EnumTypeToValuesConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Type type && type.IsEnum)
                return Enum.GetValues(type);
            return null;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
