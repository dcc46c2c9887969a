using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SIMULTAN.Data.Taxonomy
{
    /// <summary>
    /// The names and descriptions of a <see cref="SimTaxonomy"/> or <see cref="SimTaxonomyEntry"/> in all languages
    /// of the taxonomy
    /// </summary>
    public class SimTaxonomyLocalization
    {
        #region Properties

        /// <summary>
        /// The localized names and descriptions by language
        /// </summary>
        public IReadOnlyDictionary<CultureInfo, SimTaxonomyLocalizationEntry> Entries => entries;
        private Dictionary<CultureInfo, SimTaxonomyLocalizationEntry> entries = new Dictionary<CultureInfo, SimTaxonomyLocalizationEntry>();

        /// <summary>
        /// The taxonomy or taxonomy entry this localization belongs to
        /// </summary>
        internal ISimTaxonomyElement Owner { get; }

        #endregion

        #region Events

        /// <summary>
        /// Invoked when a language was added, changed or removed
        /// </summary>
        public event EventHandler Changed;

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimTaxonomyLocalization class
        /// </summary>
        /// <param name="owner">The taxonomy or taxonomy entry this localization belongs to</param>
        internal SimTaxonomyLocalization(ISimTaxonomyElement owner)
        {
            this.Owner = owner;
        }

        /// <summary>
        /// Sets the name and description for a language. A language the taxonomy does not have yet is added to
        /// <see cref="SimTaxonomy.Languages"/>
        /// </summary>
        /// <param name="culture">The language</param>
        /// <param name="name">The name in this language</param>
        /// <param name="description">The description in this language</param>
        public void SetLanguage(CultureInfo culture, string name, string description)
        {
            SetLanguage(new SimTaxonomyLocalizationEntry(culture, name, description));
        }
        /// <summary>
        /// Sets the name and description for the language of the entry. A language the taxonomy does not have yet
        /// is added to <see cref="SimTaxonomy.Languages"/>
        /// </summary>
        /// <param name="entry">The localized name and description</param>
        public void SetLanguage(SimTaxonomyLocalizationEntry entry)
        {
            if (!entry.IsValid)
                throw new ArgumentException("The entry has no culture", nameof(entry));

            if (entries.TryGetValue(entry.Culture, out var existing) &&
                existing.Name == entry.Name && existing.Description == entry.Description)
                return;

            entries[entry.Culture] = entry;

            var taxonomy = Owner?.Taxonomy;
            if (taxonomy != null && !taxonomy.Languages.Contains(entry.Culture))
                taxonomy.Languages.Add(entry.Culture);

            OnChanged();
        }

        /// <summary>
        /// Adds a language with empty name and description when it does not exist yet
        /// </summary>
        /// <param name="culture">The language</param>
        internal void AddLanguage(CultureInfo culture)
        {
            if (!entries.ContainsKey(culture))
            {
                entries.Add(culture, new SimTaxonomyLocalizationEntry(culture, string.Empty, string.Empty));
                OnChanged();
            }
        }

        /// <summary>
        /// Removes a language
        /// </summary>
        /// <param name="culture">The language</param>
        internal void RemoveLanguage(CultureInfo culture)
        {
            if (entries.Remove(culture))
                OnChanged();
        }

        /// <summary>
        /// Returns the name and description which fit a language best: the language itself, else the same language
        /// of another region (e.g., "de" for "de-AT" and the other way round), else the invariant language.
        /// </summary>
        /// <param name="culture">The desired language. Null stands for the invariant language</param>
        /// <returns>The best fitting entry, or an invalid entry (Culture null) when no language fits</returns>
        public SimTaxonomyLocalizationEntry Localize(CultureInfo culture)
        {
            if (culture == null)
                culture = CultureInfo.InvariantCulture;

            if (entries.TryGetValue(culture, out var exact))
                return exact;

            if (culture.TwoLetterISOLanguageName != CultureInfo.InvariantCulture.TwoLetterISOLanguageName)
            {
                var sameLanguage = entries.Values
                    .Where(x => x.Culture.TwoLetterISOLanguageName == culture.TwoLetterISOLanguageName)
                    .OrderBy(x => x.Culture.IsNeutralCulture ? 0 : 1)
                    .ToList();
                if (sameLanguage.Count > 0)
                    return sameLanguage[0];
            }

            if (entries.TryGetValue(CultureInfo.InvariantCulture, out var invariant))
                return invariant;

            return default;
        }

        /// <summary>
        /// Returns the name in the language that fits best, else the first non-empty name, else the fallback
        /// </summary>
        /// <param name="culture">The desired language</param>
        /// <param name="fallback">Returned when there is no name in any language</param>
        /// <returns>The name</returns>
        internal string GetName(CultureInfo culture, string fallback)
        {
            var localized = Localize(culture);
            if (localized.IsValid && !string.IsNullOrEmpty(localized.Name))
                return localized.Name;

            var any = entries.Values.FirstOrDefault(x => !string.IsNullOrEmpty(x.Name));
            return any.IsValid ? any.Name : fallback;
        }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
            Owner?.OnLocalizationChanged();
        }
    }
}
