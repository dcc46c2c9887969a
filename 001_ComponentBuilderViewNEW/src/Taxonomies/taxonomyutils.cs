using SIMULTAN.Data.Taxonomy;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Taxonomies
{
    /// <summary>
    /// Helper methods for taxonomies
    /// </summary>
    public static class TaxonomyUtils
    {
        /// <summary>
        /// Returns a key for a new entry that is not yet used in the taxonomy
        /// </summary>
        /// <param name="taxonomy">The taxonomy</param>
        /// <returns>An unused entry key</returns>
        public static string GetNewEntryKey(this SimTaxonomy taxonomy)
        {
            string baseKey = SIMULTAN.Lang.TX_TAXONOMY_ENTRY_DEFAULT_KEY;
            int counter = 1;
            string key = baseKey;

            // Probes the bare default key first, then the base key combined with 1, 2, 3 and so
            // on, until the taxonomy reports a key as unused. The loop ends because each pass
            // formats a different counter into the key.
            while (taxonomy.IsKeyInUse(key))
            {
                key = string.Format(SIMULTAN.Lang.TX_TAXONOMY_ENTRY_DEFAULT_KEY_FORMAT, baseKey, counter);
                counter++;
            }

            return key;
        }

        /// <summary>
        /// Returns a key for a new taxonomy that is not yet used in the collection
        /// </summary>
        /// <param name="taxonomies">The taxonomy collection</param>
        /// <returns>An unused taxonomy key</returns>
        public static string GetNewTaxonomyKey(this SimTaxonomyCollection taxonomies)
        {
            string baseKey = SIMULTAN.Lang.TX_TAXONOMY_DEFAULT_KEY;
            int counter = 1;
            string key = baseKey;

            // Null keys are collected as the empty string so the set holds only strings. Building
            // the set once makes each probe a hash lookup instead of a scan of the collection.
            HashSet<string> usedKeys = taxonomies.Select(x => x.Key == null ? "" : x.Key).ToHashSet();

            while (usedKeys.Contains(key))
            {
                // Uses the entry-key format string, not a taxonomy-specific one, so new taxonomy
                // keys follow the same numbering pattern as entry keys.
                key = string.Format(SIMULTAN.Lang.TX_TAXONOMY_ENTRY_DEFAULT_KEY_FORMAT, baseKey, counter);
                counter++;
            }

            return key;
        }

        /// <summary>
        /// Adds a new language to the taxonomy and copies the names and descriptions of the taxonomy and all its entries
        /// from the source language into it
        /// </summary>
        /// <param name="taxonomy">The taxonomy</param>
        /// <param name="source">The language that is copied</param>
        /// <param name="target">The new language</param>
        /// <returns>True when the language was copied, False when the taxonomy lacks the source language or already has the target language</returns>
        public static bool DuplicateLanguage(SimTaxonomy taxonomy, CultureInfo source, CultureInfo target)
        {
            if (source == null || target == null || !taxonomy.Languages.Contains(source) || taxonomy.Languages.Contains(target))
                return false;

            taxonomy.Languages.Add(target);

            CopyLanguage(taxonomy.Localization, source, target);
            DuplicateLanguage(taxonomy.Entries, source, target);

            return true;
        }

        private static void DuplicateLanguage(IEnumerable<SimTaxonomyEntry> entries, CultureInfo source, CultureInfo target)
        {
            foreach (var entry in entries)
            {
                CopyLanguage(entry.Localization, source, target);
                DuplicateLanguage(entry.Children, source, target);
            }
        }

        private static void CopyLanguage(SimTaxonomyLocalization localization, CultureInfo source, CultureInfo target)
        {
            if (localization.Entries.TryGetValue(source, out var sourceEntry))
                localization.SetLanguage(target, sourceEntry.Name, sourceEntry.Description);
        }
    }
}
