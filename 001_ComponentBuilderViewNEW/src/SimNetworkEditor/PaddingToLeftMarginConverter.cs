using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    /// <summary>
    /// Converts <see cref="SimNetworkEditorWidgetVM.Padding"/> into a margin of that size on the left side of the canvas
    /// </summary>
    public class PaddingToLeftMarginConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new Thickness(value is double padding ? padding : 0.0, 0, 0, 0);
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
