using SIMULTAN;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Taxonomies
{
    /// <summary>
    /// Represents a taxonomy with its localization
    /// </summary>
    public class TaxonomyLocalizationVM : ViewModelBase
    {
        /// <summary>
        /// The culture the user asked for, kept so that later model changes are localized again for
        /// that culture, not for the fallback.
        /// </summary>
        private CultureInfo desiredCulture;

        private SimTaxonomyLocalizationEntry currentEntry;
        /// <summary>
        /// Holds the entry shown before the last culture switch; it supplies the alternative name
        /// and description when the current entry is empty.
        /// </summary>
        private SimTaxonomyLocalizationEntry previouseEntry;


        /// <summary>
        /// The underlying taxonomy localization
        /// </summary>
        public SimTaxonomyLocalization Localization { get; }

        /// <summary>
        /// Display name of the taxonomy
        /// </summary>
        public string Name { get => currentEntry.Name; set => this.Localization.SetLanguage(currentEntry.Culture, value, currentEntry.Description); }

        /// <summary>
        /// Previous display name of the taxonomy
        /// </summary>
        public string PreviousName => currentEntry.Culture.Equals(previouseEntry.Culture) ? string.Empty : previouseEntry.Name;

        /// <summary>
        /// Display description of the taxonomy
        /// </summary>
        public string Description { get => currentEntry.Description; set => this.Localization.SetLanguage(currentEntry.Culture, currentEntry.Name, value); }

        /// <summary>
        /// Previous display description of the taxonomy
        /// </summary>
        public string PreviousDescription => currentEntry.Culture.Equals(previouseEntry.Culture) ? string.Empty : previouseEntry.Description;

        /// <summary>
        /// The culture information.
        /// </summary>
        public string LanguageCodeName => currentEntry.Name != string.Empty
            ? string.Format(Lang.TX_LOCALIZATION_LANGCODE_FORMAT, currentEntry.Culture.TwoLetterISOLanguageName)
            : string.Format(Lang.TX_LOCALIZATION_LANGCODE_FORMAT, previouseEntry.Culture.TwoLetterISOLanguageName);

        /// <summary>
        /// The culture information.
        /// </summary>
        public string LanguageCodeDescription => currentEntry.Description != string.Empty
            ? string.Format(Lang.TX_LOCALIZATION_LANGCODE_FORMAT, currentEntry.Culture.TwoLetterISOLanguageName)
            : string.Format(Lang.TX_LOCALIZATION_LANGCODE_FORMAT, previouseEntry.Culture.TwoLetterISOLanguageName);

        /// <summary>
        /// Indicates if the the displayed entry exactly matches the requested culture
        /// </summary>
        /// <remarks>
        /// If <see cref="DisplayAltName"/> is <value>true</value>, the alternative name 
        /// is only added if it matches the requested culture.
        /// </remarks>
        public bool IsDirectMatch => currentEntry.Culture.Equals(desiredCulture);

        /// <summary>
        /// Inidcates if an alternative name should be displayed
        /// </summary>
        public bool DisplayAltName
            => currentEntry.Name == string.Empty 
            && previouseEntry.Name != string.Empty
            && !currentEntry.Culture.Equals(previouseEntry.Culture);

        /// <summary>
        /// Inidcates if an alternative description should be displayed
        /// </summary>
        public bool DisplayAltDescription
            => currentEntry.Description == string.Empty
            && previouseEntry.Description != string.Empty
            && !currentEntry.Culture.Equals(previouseEntry.Culture);

        /// <summary>
        /// Name to use for sorting
        /// </summary>
        public string SortName => currentEntry.Name == string.Empty ? previouseEntry.Name : currentEntry.Name;

        /// <summary>
        /// This is the culture of the entry actually displayed, which may differ from the requested
        /// culture when a fallback is used.
        /// </summary>
        public CultureInfo CurrentCulture  => currentEntry.Culture;


        /// <summary>
        /// Creates a new <see cref="TaxonomyLocalizationVM"/>
        /// </summary>
        /// <param name="localization"></param>
        /// <param name="currentCulture"></param>
        public TaxonomyLocalizationVM(SimTaxonomyLocalization localization, CultureInfo currentCulture)
        {
            this.Localization = localization;
            this.desiredCulture = currentCulture;

            // The handler is removed again in Dispose; without that the localization keeps this VM
            // alive.
            this.Localization.Changed += Localization_Changed;

            UpdateCurrentLocalization(currentCulture);

        }

        private void Localization_Changed(object sender, EventArgs e)
        {
            UpdateCurrentLocalization(desiredCulture);
        }

        /// <summary>
        /// Updates the current localization
        /// </summary>
        /// <param name="culture"></param>
        public void UpdateCurrentLocalization(CultureInfo culture)
        {
            // Remembers the old entry only when the culture really changes, so a refresh for the
            // same culture keeps the earlier alternative.
            if (!Equals(this.desiredCulture, culture))
                this.previouseEntry = this.currentEntry;

            this.desiredCulture = culture;

            // An exact entry for the culture wins; otherwise Localize picks a fallback.
            if (this.Localization.Entries.TryGetValue(culture, out SimTaxonomyLocalizationEntry localizationEntry))
            {
                this.currentEntry = localizationEntry;
            }
            else
            {
                SimTaxonomyLocalizationEntry entry = this.Localization.Localize(culture);
                // A null culture means Localize found no match, so the first stored entry is
                // shown. This throws when the localization has no entries.
                if (entry.Culture == null)
                {
                    this.currentEntry = this.Localization.Entries.Values.First();
                }
                else
                {
                    this.currentEntry = entry;
                }
            }

            // On the first call there is no earlier entry, so the current one is used; Previous*
            // then return empty strings because the cultures are equal.
            if (!this.previouseEntry.IsValid)
                this.previouseEntry = this.currentEntry;

            // All derived properties depend on both entries, so every one is raised after each
            // update.
            this.NotifyPropertyChanged(nameof(this.Name));
            this.NotifyPropertyChanged(nameof(this.Description));
            this.NotifyPropertyChanged(nameof(this.PreviousName));
            this.NotifyPropertyChanged(nameof(this.PreviousDescription));
            this.NotifyPropertyChanged(nameof(this.IsDirectMatch));
            this.NotifyPropertyChanged(nameof(this.LanguageCodeName));
            this.NotifyPropertyChanged(nameof(this.LanguageCodeDescription));
            this.NotifyPropertyChanged(nameof(this.SortName));
            this.NotifyPropertyChanged(nameof(this.DisplayAltName));
            this.NotifyPropertyChanged(nameof(this.DisplayAltDescription));
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            this.Localization.Changed -= Localization_Changed;

            base.Dispose(disposing);
        }
    }
}
