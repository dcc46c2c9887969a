using SIMULTAN.UI.Controls.PropertyEditor;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.Components.Components
{
    /// <summary>
    /// Converts a property row of the property editor to the values of its property in all objects of the row (used by
    /// the access profile editor template, which edits the access profiles of all selected components at once)
    /// </summary>
    public class PropertyRowValuesConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is PropertyItemsRow row)
                return row.Items.Select(x => row.Descriptors[x].GetValue(x)).ToList();
            return null;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
