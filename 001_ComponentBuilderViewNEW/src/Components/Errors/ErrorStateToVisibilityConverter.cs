/*
 * Converts an error state to a visibility so a bound element appears only while there is an error
 * state other than None.
 */
using ComponentBuilder.ViewNEW.Errors;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.Components.Errors
{
    /// <summary>
    /// Converts <see cref="ListItemErrorState"/>s to <see cref="Visibility"/>
    /// </summary>
    public class ErrorStateToVisibilityConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ListItemErrorState state)
            {
                // None collapses the element, so it takes no layout space instead of leaving an
                // empty gap.
                if (state == ListItemErrorState.None) { return Visibility.Collapsed; }
            }
            // Every other state, and any value that is not a ListItemErrorState (null included),
            // gives Visible.
            return Visibility.Visible;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
