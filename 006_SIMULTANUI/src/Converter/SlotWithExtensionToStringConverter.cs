using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI.Localize;
using System;
using System.Globalization;
using System.Windows.Data;

namespace SIMULTAN.UI.Converter
{
    /// <summary>
    /// Converts a <see cref="SimSlot"/> to the text shown for it: the localized name of its slot base, followed by
    /// "_" and the slot extension when the slot has one. A slot base alone gives its localized name
    /// </summary>
    public class SlotWithExtensionToStringConverter : IValueConverter
    {
        /// <summary>
        /// Returns the text of a slot in the language of the user interface
        /// </summary>
        /// <param name="slot">The slot: a <see cref="SimSlot"/>, or the slot base alone (a <see cref="SimTaxonomyEntryReference"/>,
        /// as a component without parent has it)</param>
        /// <returns>The text of the slot, an empty text when there is no slot base</returns>
        public static string Convert(object slot)
        {
            return Convert(slot, LocalizationProvider.Instance.UICulture);
        }

        /// <summary>
        /// Returns the text of a slot in a language
        /// </summary>
        /// <param name="slot">The slot: a <see cref="SimSlot"/> or a <see cref="SimTaxonomyEntryReference"/></param>
        /// <param name="culture">The language of the slot base's name</param>
        /// <returns>The text of the slot, an empty text when there is no slot base</returns>
        private static string Convert(object slot, CultureInfo culture)
        {
            if (slot is SimSlot simSlot)
            {
                if (!simSlot.IsValid)
                    return string.Empty;

                var name = LocalizedName(simSlot.SlotBase.Target, culture);
                if (string.IsNullOrEmpty(simSlot.SlotExtension))
                    return name;
                return name + "_" + simSlot.SlotExtension;
            }
            if (slot is SimTaxonomyEntryReference slotBase && slotBase.Target != null)
                return LocalizedName(slotBase.Target, culture);
            return string.Empty;
        }

        /// <summary>
        /// The name of a taxonomy entry in a language, its key when it has no name
        /// </summary>
        private static string LocalizedName(SimTaxonomyEntry entry, CultureInfo culture)
        {
            var localized = entry.Localization.Localize(culture);
            return localized.IsValid && !string.IsNullOrEmpty(localized.Name) ? localized.Name : entry.Key;
        }

        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, culture);
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
