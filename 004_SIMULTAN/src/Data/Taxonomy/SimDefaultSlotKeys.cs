using System;

namespace SIMULTAN.Data.Taxonomy
{
    /// <summary>
    /// The keys of the default slot taxonomy and of its entries
    /// </summary>
    public static class SimDefaultSlotKeys
    {
        /// <summary>
        /// Key of the default taxonomy that holds the slots
        /// </summary>
        public const string TaxonomyKey = "slots";

        /// <summary>
        /// Slot of components without a specific slot
        /// </summary>
        public const string Undefined = "undefined";
        /// <summary>
        /// Slot of joint components
        /// </summary>
        public const string Joint = "joint";
        /// <summary>
        /// Slot of volume components
        /// </summary>
        public const string Volumes = "volumes";

        /// <summary>
        /// All default slots
        /// </summary>
        internal static readonly string[] AllSlots = new string[] { Undefined, Joint, Volumes };

        /// <summary>
        /// Returns the entry of a default slot
        /// </summary>
        /// <param name="taxonomies">The taxonomies of the project</param>
        /// <param name="key">The key of the slot (one of the constants of this class)</param>
        /// <returns>The entry of the slot</returns>
        /// <exception cref="ArgumentException">Thrown when the project has no such default slot</exception>
        public static SimTaxonomyEntry GetDefaultSlot(SimTaxonomyCollection taxonomies, string key)
        {
            return DefaultTaxonomyLookup.GetEntry(taxonomies, TaxonomyKey, key);
        }
    }

    /// <summary>
    /// Looks up entries of the default taxonomies
    /// </summary>
    internal static class DefaultTaxonomyLookup
    {
        /// <summary>
        /// Returns the entry with the key in the taxonomy with the taxonomy key
        /// </summary>
        /// <param name="taxonomies">The taxonomies of the project</param>
        /// <param name="taxonomyKey">The key of the default taxonomy</param>
        /// <param name="entryKey">The key of the entry</param>
        /// <returns>The entry</returns>
        /// <exception cref="ArgumentException">Thrown when the taxonomy or the entry does not exist</exception>
        internal static SimTaxonomyEntry GetEntry(SimTaxonomyCollection taxonomies, string taxonomyKey, string entryKey)
        {
            if (taxonomies == null)
                throw new ArgumentNullException(nameof(taxonomies));

            var taxonomy = taxonomies.GetTaxonomyByKey(taxonomyKey);
            if (taxonomy == null)
                throw new ArgumentException(string.Format("The project has no default taxonomy \"{0}\"", taxonomyKey));

            var entry = taxonomy.GetTaxonomyEntryByKey(entryKey);
            if (entry == null)
                throw new ArgumentException(string.Format("The default taxonomy \"{0}\" has no entry \"{1}\"", taxonomyKey, entryKey), nameof(entryKey));
            return entry;
        }
    }
}
