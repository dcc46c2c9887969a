using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;

namespace SIMULTAN.UI.Controls.TypeEditors
{
    /// <summary>
    /// The value of a property in the property editor that is a taxonomy entry or, where a property allows it, a
    /// plain name instead of an entry. A property is changed by setting a new TaxonomyEntriesSelectionVM
    /// </summary>
    public class TaxonomyEntriesSelectionVM
    {
        /// <summary>
        /// The selected taxonomy entry, or null when a plain name is given instead
        /// </summary>
        public SimTaxonomyEntry Entry { get; }

        /// <summary>
        /// The name: the name of <see cref="Entry"/>, or the plain name when no entry is selected
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Creates a new TaxonomyEntriesSelectionVM with a taxonomy entry
        /// </summary>
        /// <param name="entry">The taxonomy entry</param>
        public TaxonomyEntriesSelectionVM(SimTaxonomyEntry entry)
        {
            this.Entry = entry;
            this.Name = entry?.Name ?? string.Empty;
        }

        /// <summary>
        /// Creates a new TaxonomyEntriesSelectionVM with a taxonomy entry or a plain name
        /// </summary>
        /// <param name="entryOrString">The taxonomy entry or the name</param>
        public TaxonomyEntriesSelectionVM(SimTaxonomyEntryOrString entryOrString)
        {
            if (entryOrString != null && entryOrString.HasTaxonomyEntry)
            {
                this.Entry = entryOrString.TaxonomyEntryReference.Target;
                this.Name = this.Entry?.Name ?? string.Empty;
            }
            else
                this.Name = entryOrString?.Text ?? string.Empty;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return this.Name;
        }
    }
}
