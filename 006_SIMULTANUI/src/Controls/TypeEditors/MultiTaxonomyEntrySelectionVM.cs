using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.UI.Controls.TypeEditors
{
    /// <summary>
    /// The taxonomy entries of an object as a <see cref="MultiTaxonomyEntrySelectionControl"/> edits them (for example the
    /// tags of a resource). The control hands a new instance back when the entries change
    /// </summary>
    public class MultiTaxonomyEntrySelectionVM : IEnumerable<TaxonomyEntryListEntryVM>
    {
        private List<TaxonomyEntryListEntryVM> entries;

        /// <summary>
        /// The number of entries
        /// </summary>
        public int Count => this.entries.Count;

        /// <summary>
        /// Creates an empty selection
        /// </summary>
        public MultiTaxonomyEntrySelectionVM()
        {
            this.entries = new List<TaxonomyEntryListEntryVM>();
        }

        /// <summary>
        /// Creates a selection of the given entries
        /// </summary>
        /// <param name="entries">The entries</param>
        public MultiTaxonomyEntrySelectionVM(IEnumerable<TaxonomyEntryListEntryVM> entries)
        {
            this.entries = entries.ToList();
        }

        /// <summary>
        /// Removes an entry
        /// </summary>
        /// <param name="entry">The entry</param>
        /// <returns>True when the entry was part of the selection</returns>
        public bool Remove(BaseTaxonomyEntryListEntryVM entry)
        {
            return entry is TaxonomyEntryListEntryVM typed && this.entries.Remove(typed);
        }

        /// <inheritdoc />
        public IEnumerator<TaxonomyEntryListEntryVM> GetEnumerator()
        {
            return this.entries.GetEnumerator();
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
