using SIMULTAN.DataMapping;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.DataMappingTools.PropertyEditing
{
    /// <summary>
    /// Converts an <see cref="IntIndex2D"/> to the text "column, row" and back.
    /// Used by the row/column editor template of the mapping rule properties
    /// </summary>
    public class IntIndex2DToStringConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IntIndex2D index)
                return string.Format(CultureInfo.InvariantCulture, "{0}, {1}", index.X, index.Y);
            return string.Empty;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string text)
            {
                var parts = text.Split(',');
                if (parts.Length == 2 &&
                    int.TryParse(parts[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var x) &&
                    int.TryParse(parts[1].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var y))
                    return new IntIndex2D(x, y);
            }
            return DependencyProperty.UnsetValue;
        }
    }
}
