using System.Globalization;

namespace SIMULTAN.Data.Taxonomy
{
    /// <summary>
    /// The name and description of a taxonomy or taxonomy entry in one language
    /// </summary>
    public struct SimTaxonomyLocalizationEntry
    {
        #region Properties

        /// <summary>
        /// The language of this entry. Null for an invalid (default) entry
        /// </summary>
        public CultureInfo Culture { get; }
        /// <summary>
        /// The name in this language. Never null for a valid entry
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// The description in this language. Never null for a valid entry
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// True when the entry has a culture, False for the default value returned when no language matches
        /// </summary>
        public bool IsValid => this.Culture != null;

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimTaxonomyLocalizationEntry struct
        /// </summary>
        /// <param name="culture">The language</param>
        /// <param name="name">The name in this language</param>
        /// <param name="description">The description in this language</param>
        public SimTaxonomyLocalizationEntry(CultureInfo culture, string name, string description = "")
        {
            this.Culture = culture;
            this.Name = name ?? string.Empty;
            this.Description = description ?? string.Empty;
        }
    }
}
