/*
 * Builds one display string for a SimCategory value that may hold several flags. It walks the
 * shared AllCategories table of CategoryToDescriptionConverter and joins the text of every entry
 * whose flag is set. The order follows the table's enumeration, and an empty result becomes the
 * localized none text.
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
    /// Converts <see cref="SimCategory"/> flags to their coresponding string representation
    /// </summary>
    public class CategoryToMultiDescriptionConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SimCategory cat)
            {
                SimCategory vals = cat;
                String result = "";
                foreach (KeyValuePair<SimCategory, string> key in CategoryToDescriptionConverter.AllCategories)
                {
                    // HasFlag is true when all bits of the entry's key are present in vals, so one
                    // combined value can match several entries.
                    if (vals.HasFlag(key.Key))
                    {
                        if (result == "")
                        {
                            result = key.Value;
                        }
                        else
                        {
                            // Each later match is appended through the localized format, with the
                            // text so far as {0} and the new entry as {1}. For example, Air with
                            // Water gives Format(fmt, airText, waterText).
                            result = String.Format(Lang.CM_MULTICATEGORY_APPEND_FORMAT, result, key.Value);
                        }
                    }
                }

                // When no entry matched, the localized none text is returned instead of an empty
                // string.
                if (result == "") { return Lang.CM_CATEGORY_NONE; }

                return result;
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
