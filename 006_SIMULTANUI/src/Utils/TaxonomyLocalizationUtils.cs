using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI.Localize;
using System.Globalization;

namespace SIMULTAN.UI.Utils
{
    /// <summary>
    /// Methods for showing taxonomy entries in the language of the user interface
    /// </summary>
    public static class TaxonomyLocalizationUtils
    {
        /// <summary>
        /// Returns the localized name of a taxonomy entry: the name in the language that fits best, else the key of the entry
        /// </summary>
        /// <param name="entry">The taxonomy entry</param>
        /// <param name="culture">The language. Null for the language of the user interface (<see cref="LocalizationProvider.UICulture"/>)</param>
        /// <returns>The name to display, an empty text when the entry is null</returns>
        public static string GetDisplayName(this SimTaxonomyEntry entry, CultureInfo culture = null)
        {
            if (entry == null)
                return string.Empty;

            var localized = entry.Localization.Localize(culture ?? LocalizationProvider.Instance.UICulture);
            if (localized.IsValid && !string.IsNullOrEmpty(localized.Name))
                return localized.Name;
            return entry.Key;
        }

        /// <summary>
        /// Returns the text to display for a taxonomy entry or a text: the localized name of the entry, or the text
        /// </summary>
        /// <param name="entryOrString">The taxonomy entry or text</param>
        /// <param name="culture">The language. Null for the language of the user interface (<see cref="LocalizationProvider.UICulture"/>)</param>
        /// <returns>The name to display</returns>
        public static string GetDisplayName(SimTaxonomyEntryOrString entryOrString, CultureInfo culture = null)
        {
            if (entryOrString.HasTaxonomyEntry)
                return GetDisplayName(entryOrString.TaxonomyEntryReference.Target, culture);
            return entryOrString.Text;
        }
    }
}
