/*
 * Keeps a tree of taxonomy entries attached to its taxonomy: each collection holds either a
 * taxonomy's top-level entries or one entry's children. Inserting checks the new subtree first,
 * then sets its parent and gives every entry in it the taxonomy, shared languages, factory and id
 * registration. Removing undoes this for the whole subtree and, if it was in a taxonomy, tells
 * each entry's references that it was deleted.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace SIMULTAN.Data.Taxonomy
{
    /// <summary>
    /// The top-level entries of a <see cref="SimTaxonomy"/> or the children of a <see cref="SimTaxonomyEntry"/>.
    /// Adding an entry puts it (and its descendants) into the taxonomy, removing it deletes it from the taxonomy
    /// </summary>
    internal class SimTaxonomyEntryCollection : ObservableCollection<SimTaxonomyEntry>
    {
        /// <summary>
        /// Set only for a taxonomy's top-level collection; otherwise the taxonomy is read from
        /// ownerEntry on each use, so children follow their parent into or out of a taxonomy.
        /// </summary>
        private SimTaxonomy ownerTaxonomy;
        private SimTaxonomyEntry ownerEntry;

        /// <summary>
        /// The taxonomy the entries of this collection belong to
        /// </summary>
        private SimTaxonomy Taxonomy => ownerTaxonomy ?? ownerEntry.Taxonomy;

        /// <summary>
        /// Initializes a new instance of the SimTaxonomyEntryCollection class
        /// </summary>
        /// <param name="ownerTaxonomy">The taxonomy when this collection holds its top-level entries</param>
        /// <param name="ownerEntry">The entry when this collection holds its children</param>
        internal SimTaxonomyEntryCollection(SimTaxonomy ownerTaxonomy, SimTaxonomyEntry ownerEntry)
        {
            this.ownerTaxonomy = ownerTaxonomy;
            this.ownerEntry = ownerEntry;
        }

        #region Collection overrides

        /// <inheritdoc />
        protected override void InsertItem(int index, SimTaxonomyEntry item)
        {
            CheckAdd(item);
            base.InsertItem(index, item);
            OnAdded(item);
        }

        /// <inheritdoc />
        protected override void SetItem(int index, SimTaxonomyEntry item)
        {
            CheckAdd(item);
            var oldItem = this[index];
            base.SetItem(index, item);
            OnRemoved(oldItem);
            OnAdded(item);
        }

        /// <inheritdoc />
        protected override void RemoveItem(int index)
        {
            // Read before removal, since the index no longer holds it afterwards.
            var oldItem = this[index];
            base.RemoveItem(index);
            OnRemoved(oldItem);
        }

        /// <inheritdoc />
        protected override void ClearItems()
        {
            // Snapshot taken because the cleared collection can no longer be enumerated for the
            // removed items.
            var oldItems = this.ToList();
            base.ClearItems();
            foreach (var item in oldItems)
                OnRemoved(item);
        }

        #endregion

        private void CheckAdd(SimTaxonomyEntry item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            // An attached entry must first be removed from its old place.
            if (item.Taxonomy != null || item.Parent != null)
                throw new ArgumentException("The entry is already part of a taxonomy");
            // Walks up from ownerEntry; with A > B, adding A to B's children finds A in B's chain
            // and throws, preventing a cycle.
            if (ownerEntry != null && ownerEntry.IsSelfOrDescendantOf(item))
                throw new ArgumentException("An entry cannot become a child of itself");

            var taxonomy = Taxonomy;
            // With no taxonomy, keys go unchecked here; the check runs when the detached root is
            // later added, since the whole subtree is flattened.
            if (taxonomy != null)
            {
                var subtree = SimTaxonomyEntry.Flatten(new SimTaxonomyEntry[] { item }).ToList();
                // Null keys are skipped; subtree keys x, y, x give x a count of 2, so "x" is
                // reported.
                var duplicate = subtree.FirstOrDefault(x => x.Key != null &&
                    (taxonomy.IsKeyInUse(x.Key) || subtree.Count(y => y.Key == x.Key) > 1));
                if (duplicate != null)
                    throw new ArgumentException(string.Format("The key \"{0}\" is already used in the taxonomy", duplicate.Key));
            }
        }

        private void OnAdded(SimTaxonomyEntry item)
        {
            item.Parent = ownerEntry;

            var taxonomy = Taxonomy;
            if (taxonomy != null)
            {
                foreach (var entry in SimTaxonomyEntry.Flatten(new SimTaxonomyEntry[] { item }))
                {
                    entry.Taxonomy = taxonomy;

                    // Languages go both ways: the entry's cultures join the taxonomy, then the
                    // entry gets empty texts for every taxonomy language.
                    foreach (var culture in entry.Localization.Entries.Keys.ToList())
                    {
                        if (!taxonomy.Languages.Contains(culture))
                            taxonomy.Languages.Add(culture);
                    }
                    foreach (var culture in taxonomy.Languages)
                        entry.Localization.AddLanguage(culture);

                    // Null factory when the taxonomy is not in a collection, so no id is
                    // registered.
                    entry.Factory = taxonomy.Factory;
                    taxonomy.Factory?.RegisterEntry(entry);
                }
            }

            ownerEntry?.NotifyChildrenChanged();
        }

        private void OnRemoved(SimTaxonomyEntry item)
        {
            // Decides whether references hear of the deletion; detached subtrees are not reported
            // as deleted.
            var wasInTaxonomy = item.Taxonomy != null;
            item.Parent = null;

            foreach (var entry in SimTaxonomyEntry.Flatten(new SimTaxonomyEntry[] { item }).ToList())
            {
                // Unregistered before Factory is cleared, because unregistering needs it.
                entry.Factory?.UnregisterEntry(entry);
                entry.Factory = null;
                entry.Taxonomy = null;
                if (wasInTaxonomy)
                    entry.NotifyDeleted();
            }

            // Top-level collections have no owner entry to notify.
            ownerEntry?.NotifyChildrenChanged();
        }
    }
}
