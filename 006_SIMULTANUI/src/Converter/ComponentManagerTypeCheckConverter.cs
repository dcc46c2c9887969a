/*
 * Passes SimUserRole values through unchanged in both directions and replaces anything else,
 * including null, with SimUserRole.Guest, so the other side of the binding always receives a role.
 */
using System;
using System.Windows;
using System.Windows.Data;
using SIMULTAN.Data.Users;

namespace SIMULTAN.UI.Converter
{
    public class ComponentManagerTypeCheckConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is SimUserRole compManType)
                return value;
            else
                return SimUserRole.Guest;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack mirrors Convert, so a non-role value coming from the target is written
            // back to the source as Guest.
            if (value is SimUserRole compManType)
                return value;
            else
                return SimUserRole.Guest;
        }
    }
}
