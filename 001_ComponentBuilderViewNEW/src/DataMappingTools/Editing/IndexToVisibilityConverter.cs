/*
 * Shows an element only when a bound integer equals the integer written in the converter
 * parameter. For example, index 2 with parameter "2" gives Visible, and with parameter "3" gives
 * Collapsed.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Editing
{
    /// <summary>
    /// Converts a number to a visibility based on a parameter
    /// </summary>
    internal class IndexToVisibilityConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is int index && parameter is string p && int.TryParse(p, out int res))
            {
                return (index == res ? Visibility.Visible : Visibility.Collapsed);
            }

            // A value that is not an int, or a parameter that is missing or not numeric, gives
            // null rather than a Visibility.
            return null;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
