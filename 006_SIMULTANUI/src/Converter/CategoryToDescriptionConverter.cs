/*
 * A WPF binding converter that maps a single SimCategory value to its localized display text from
 * the Lang resources. The public static AllCategories table is the shared source of that mapping.
 * CategoryToMultiDescriptionConverter also enumerates this table, so any entry added here also
 * appears in the combined multi-category text. Conversion runs one way only, and a category that
 * has no entry raises an exception instead of giving empty text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using SIMULTAN.Data.Components;

namespace SIMULTAN.UI.Converter
{
    /// <summary>
    /// Converts <see cref="SimCategory"/> values to their coresponding string representation
    /// </summary>
    public class CategoryToDescriptionConverter : IValueConverter
    {
        /// <summary>
        /// All string repesentations for all <see cref="SimCategory"/> values
        /// </summary>
        public static readonly Dictionary<SimCategory, String> AllCategories = new Dictionary<SimCategory, string>()
        {
            {SimCategory.Acoustics, Lang.CM_CATEGORY_ACOUSTICS },
            {SimCategory.Air, Lang.CM_CATEGORY_AIR },
            {SimCategory.Communication, Lang.CM_CATEGORY_COMMUNICATION },
            {SimCategory.Cooling, Lang.CM_CATEGORY_COOLING},
            {SimCategory.Costs, Lang.CM_CATEGORY_COSTS },
            {SimCategory.Electricity, Lang.CM_CATEGORY_ELECTRICITY },
            {SimCategory.Firesafety, Lang.CM_CATEGORY_FIRESAFETY },
            {SimCategory.General, Lang.CM_CATEGORY_GENERAL },
            {SimCategory.Geometry, Lang.CM_CATEGORY_GEOMETRY },
            {SimCategory.Heating, Lang.CM_CATEGORY_HEATING },
            {SimCategory.Humidity, Lang.CM_CATEGORY_HUMIDITY },
            {SimCategory.LightArtificial, Lang.CM_CATEGORY_LIGHT_ARTIFICIAL },
            {SimCategory.LightNatural, Lang.CM_CATEGORY_LIGHT_NATURAL },
            {SimCategory.Msr, Lang.CM_CATEGORY_MSR },
            {SimCategory.Regulations, Lang.CM_CATEGORY_REGULATIONS },
            {SimCategory.Waste, Lang.CM_CATEGORY_WASTE },
            {SimCategory.Water, Lang.CM_CATEGORY_WATER },
        };

        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Inputs that are not a SimCategory, including null, skip the lookup and fall through
            // to return null.
            if (value is SimCategory cat)
            {
                // A value without its own entry goes to the exception branch. This covers a
                // combination of several flags and any enum member missing from AllCategories.
                if (AllCategories.ContainsKey(cat))
                {
                    return AllCategories[cat];
                }
                else
                {
                    throw new ArgumentException("Unable to find translation for value. Did you forget to add a new enum value to allCategories?");
                }
            }

            return null;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Turning text back into a category is not supported, so any call throws.
            throw new NotImplementedException();
        }
    }
}
