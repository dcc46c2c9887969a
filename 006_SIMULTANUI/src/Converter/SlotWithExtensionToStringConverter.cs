using SIMULTAN.Data.Components;
using SIMULTAN.UI.Localize;
using System;
using System.Globalization;
using System.Windows.Data;

namespace SIMULTAN.UI.Converter
{
    /// <summary>
    /// Converts a <see cref="SimSlot"/> to the text shown for it: the localized name of its slot base, followed by
    /// "_" and the slot extension when the slot has one
    /// </summary>
    public class SlotWithExtensionToStringConverter : IValueConverter
    {
        /// <summary>
        /// Returns the text of a slot in the language of the user interface
        /// </summary>
        /// <param name="slot">The slot</param>
        /// <returns>The text of the slot, an empty text when the slot has no base</returns>
        public static string Convert(SimSlot slot)
        {
            return Convert(slot, LocalizationProvider.Instance.UICulture);
        }

        /// <summary>
        /// Returns the text of a slot in a language
        /// </summary>
        /// <param name="slot">The slot</param>
        /// <param name="culture">The language of the slot base's name</param>
        /// <returns>The text of the slot, an empty text when the slot has no base</returns>
        private static string Convert(SimSlot slot, CultureInfo culture)
        {
            if (!slot.IsValid)
                return string.Empty;

            var entry = slot.SlotBase.Target;
            var localized = entry.Localization.Localize(culture);
            var name = localized.IsValid && !string.IsNullOrEmpty(localized.Name) ? localized.Name : entry.Key;

            if (string.IsNullOrEmpty(slot.SlotExtension))
                return name;
            return name + "_" + slot.SlotExtension;
        }

        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SimSlot slot)
                return Convert(slot, culture);
            return string.Empty;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
