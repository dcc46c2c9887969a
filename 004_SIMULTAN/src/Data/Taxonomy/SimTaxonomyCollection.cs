using SIMULTAN.Data.Components;
using SIMULTAN.Projects;
using System;
using System.ComponentModel;
using System.Linq;

namespace SIMULTAN.Data.Taxonomy
{
    /// <summary>
    /// The taxonomies of a project. Acts as factory for the taxonomies and their entries (hands out their ids)
    /// </summary>
    public class SimTaxonomyCollection : SimManagedCollection<SimTaxonomy>
    {
        #region Events

        /// <summary>
        /// Invoked when a property of any taxonomy entry in this collection has changed. The sender is the entry
        /// </summary>
        public event PropertyChangedEventHandler TaxonomyEntryPropertyChanged;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimTaxonomyCollection class
        /// </summary>
        /// <param name="owner">The project data this collection belongs to</param>
        public SimTaxonomyCollection(ProjectData owner) : base(owner) { }

        #endregion

        #region Collection overrides

        /// <inheritdoc />
        protected override void InsertItem(int index, SimTaxonomy item)
        {
            CheckAdd(item);
            base.InsertItem(index, item);
            OnAdded(item);
        }

        /// <inheritdoc />
        protected override void SetItem(int index, SimTaxonomy item)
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
            var oldItem = this[index];
            base.RemoveItem(index);
            OnRemoved(oldItem);
        }

        /// <inheritdoc />
        protected override void ClearItems()
        {
            var oldItems = this.ToList();
            base.ClearItems();
            foreach (var item in oldItems)
                OnRemoved(item);
        }

        #endregion

        /// <summary>
        /// Returns the taxonomy with the key
        /// </summary>
        /// <param name="key">The key of the taxonomy</param>
        /// <returns>The taxonomy, or null when no taxonomy has this key</returns>
        internal SimTaxonomy GetTaxonomyByKey(string key)
        {
            return this.FirstOrDefault(x => x.Key == key);
        }

        /// <summary>
        /// Adds the default taxonomies (slots and reserved parameters, see <see cref="SimDefaultSlotKeys"/> and
        /// <see cref="ReservedParameterKeys"/>) when they are missing, and the default entries missing in them.
        /// The default taxonomies are read-only and cannot be deleted.
        /// </summary>
        public void RestoreDefaultTaxonomies()
        {
            RestoreDefaultTaxonomy(SimDefaultSlotKeys.TaxonomyKey, SimDefaultSlotKeys.AllSlots);
            RestoreDefaultTaxonomy(ReservedParameterKeys.TaxonomyKey, ReservedParameterKeys.AllKeys);
        }

        private void RestoreDefaultTaxonomy(string key, string[] entryKeys)
        {
            var taxonomy = GetTaxonomyByKey(key);
            if (taxonomy == null)
            {
                taxonomy = new SimTaxonomy(key);
                taxonomy.Localization.SetLanguage(System.Globalization.CultureInfo.InvariantCulture, key, string.Empty);
                this.Add(taxonomy);
            }

            foreach (var entryKey in entryKeys)
            {
                if (!taxonomy.IsKeyInUse(entryKey))
                {
                    var entry = new SimTaxonomyEntry(entryKey);
                    entry.Localization.SetLanguage(System.Globalization.CultureInfo.InvariantCulture, entryKey, string.Empty);
                    taxonomy.Entries.Add(entry);
                }
            }

            taxonomy.IsReadonly = true;
            taxonomy.IsDeletable = false;
        }

        #region Registration

        /// <summary>
        /// Gives a taxonomy entry (or taxonomy) its id in the project and listens to its changes
        /// </summary>
        /// <param name="entry">The entry</param>
        internal void RegisterEntry(SimObjectNew entry)
        {
            if (ProjectData != null && ProjectData.IdGenerator != null)
            {
                if (entry.Id.LocalId == 0)
                    ProjectData.IdGenerator.NextId(entry, ProjectData.Owner);
                else
                    ProjectData.IdGenerator.Reserve(entry, new SimId(ProjectData.Owner, entry.Id.LocalId));
            }

            if (entry is SimTaxonomyEntry)
                entry.PropertyChanged += this.Entry_PropertyChanged;
        }

        /// <summary>
        /// Frees the id of a taxonomy entry (or taxonomy) and stops listening to its changes
        /// </summary>
        /// <param name="entry">The entry</param>
        internal void UnregisterEntry(SimObjectNew entry)
        {
            if (ProjectData != null && ProjectData.IdGenerator != null)
                ProjectData.IdGenerator.Remove(entry);

            if (entry is SimTaxonomyEntry)
                entry.PropertyChanged -= this.Entry_PropertyChanged;
        }

        private void Entry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TaxonomyEntryPropertyChanged?.Invoke(sender, e);
        }

        #endregion

        private void CheckAdd(SimTaxonomy item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if (item.Factory != null)
                throw new ArgumentException("The taxonomy is already part of a project");
        }

        private void OnAdded(SimTaxonomy item)
        {
            RegisterEntry(item);
            item.Factory = this;
        }

        private void OnRemoved(SimTaxonomy item)
        {
            item.Factory = null;
            UnregisterEntry(item);

            foreach (var entry in SimTaxonomyEntry.Flatten(item.Entries).ToList())
                entry.NotifyDeleted();
        }
    }
}
