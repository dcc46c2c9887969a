using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace SIMULTAN.Data.Taxonomy
{
    /// <summary>
    /// An entry of a <see cref="SimTaxonomy"/>. Entries form a tree and are identified by a key which is unique in
    /// their taxonomy
    /// </summary>
    public class SimTaxonomyEntry : SimObjectNew<SimTaxonomyCollection>, ISimTaxonomyElement
    {
        #region Properties

        /// <summary>
        /// The key of the entry. Unique in the taxonomy
        /// </summary>
        /// <exception cref="System.ArgumentException">Thrown when another entry of the taxonomy has this key</exception>
        public string Key
        {
            get { return key; }
            set
            {
                if (key != value)
                {
                    if (Taxonomy != null && value != null)
                    {
                        var existing = Taxonomy.GetTaxonomyEntryByKey(value);
                        if (existing != null && existing != this)
                            throw new System.ArgumentException(string.Format("The key \"{0}\" is already used in the taxonomy", value));
                    }

                    key = value;
                    NotifyPropertyChanged(nameof(Key));
                    NotifyPropertyChanged(nameof(Name));
                }
            }
        }
        private string key;

        /// <summary>
        /// The name and description of the entry in all languages of its taxonomy
        /// </summary>
        public SimTaxonomyLocalization Localization { get; }

        /// <summary>
        /// The name of the entry in the current UI language (or the closest language, see
        /// <see cref="SimTaxonomyLocalization.Localize(CultureInfo)"/>). The key when the entry has no name
        /// </summary>
        public string Name => Localization.GetName(CultureInfo.CurrentUICulture, Key);

        /// <summary>
        /// The taxonomy this entry belongs to. Null while the entry is not part of a taxonomy
        /// </summary>
        public SimTaxonomy Taxonomy
        {
            get { return taxonomy; }
            internal set
            {
                if (taxonomy != value)
                {
                    taxonomy = value;
                    NotifyPropertyChanged(nameof(Taxonomy));
                }
            }
        }
        private SimTaxonomy taxonomy;

        /// <summary>
        /// The parent entry. Null for a top-level entry
        /// </summary>
        public SimTaxonomyEntry Parent
        {
            get { return parent; }
            internal set
            {
                if (parent != value)
                {
                    parent = value;
                    NotifyPropertyChanged(nameof(Parent));
                }
            }
        }
        private SimTaxonomyEntry parent;

        /// <summary>
        /// The child entries
        /// </summary>
        public ObservableCollection<SimTaxonomyEntry> Children { get; }

        /// <summary>
        /// The references which want to know when this entry is deleted
        /// </summary>
        internal HashSet<SimTaxonomyEntryReference> References { get; } = new HashSet<SimTaxonomyEntryReference>();

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimTaxonomyEntry class
        /// </summary>
        /// <param name="key">The key of the entry</param>
        public SimTaxonomyEntry(string key = null) : this(SimId.Empty, key) { }

        /// <summary>
        /// Initializes a new instance of the SimTaxonomyEntry class with a given id (used while loading)
        /// </summary>
        /// <param name="id">The id of the entry</param>
        /// <param name="key">The key of the entry</param>
        public SimTaxonomyEntry(SimId id, string key) : base(id)
        {
            this.key = key;
            this.Localization = new SimTaxonomyLocalization(this);
            this.Children = new SimTaxonomyEntryCollection(null, this);
        }

        #endregion

        /// <summary>
        /// Returns True when this entry is the entry or one of its ancestors
        /// </summary>
        /// <param name="entry">The entry to look for</param>
        /// <returns>True when the entry is this entry or an ancestor of it</returns>
        internal bool IsSelfOrDescendantOf(SimTaxonomyEntry entry)
        {
            for (var current = this; current != null; current = current.Parent)
            {
                if (current == entry)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the entries and all their descendants
        /// </summary>
        /// <param name="entries">The entries</param>
        /// <returns>The entries followed by their descendants (depth first)</returns>
        internal static IEnumerable<SimTaxonomyEntry> Flatten(IEnumerable<SimTaxonomyEntry> entries)
        {
            foreach (var entry in entries)
            {
                yield return entry;
                foreach (var child in Flatten(entry.Children))
                    yield return child;
            }
        }

        /// <summary>
        /// Tells all references which have a delete action that this entry was removed from its taxonomy
        /// </summary>
        internal void NotifyDeleted()
        {
            foreach (var reference in References.ToList())
                reference.OnTargetDeleted();
        }

        /// <summary>
        /// Raises PropertyChanged for <see cref="Children"/>
        /// </summary>
        internal void NotifyChildrenChanged()
        {
            NotifyPropertyChanged(nameof(Children));
        }

        /// <inheritdoc />
        void ISimTaxonomyElement.OnLocalizationChanged()
        {
            NotifyPropertyChanged(nameof(Localization));
            NotifyPropertyChanged(nameof(Name));
        }
    }
}
