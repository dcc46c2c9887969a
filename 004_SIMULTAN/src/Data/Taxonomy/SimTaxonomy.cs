using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;

namespace SIMULTAN.Data.Taxonomy
{
    /// <summary>
    /// A taxonomy: a tree of <see cref="SimTaxonomyEntry"/> identified by keys, with names and descriptions in several
    /// languages
    /// </summary>
    public class SimTaxonomy : SimObjectNew<SimTaxonomyCollection>, ISimTaxonomyElement
    {
        #region Properties

        /// <summary>
        /// The key of the taxonomy. Default taxonomies are looked up by their key
        /// </summary>
        public string Key
        {
            get { return key; }
            set
            {
                if (key != value)
                {
                    key = value;
                    NotifyPropertyChanged(nameof(Key));
                }
            }
        }
        private string key;

        /// <summary>
        /// The local part of the <see cref="SimObjectNew.Id"/>
        /// </summary>
        public long LocalID => this.Id.LocalId;

        /// <summary>
        /// True when the taxonomy must not be edited by the user (e.g., the default taxonomies)
        /// </summary>
        public bool IsReadonly
        {
            get { return isReadonly; }
            set
            {
                if (isReadonly != value)
                {
                    isReadonly = value;
                    NotifyPropertyChanged(nameof(IsReadonly));
                }
            }
        }
        private bool isReadonly = false;

        /// <summary>
        /// True when the user may delete the taxonomy. The default taxonomies are not deletable
        /// </summary>
        public bool IsDeletable
        {
            get { return isDeletable; }
            set
            {
                if (isDeletable != value)
                {
                    isDeletable = value;
                    NotifyPropertyChanged(nameof(IsDeletable));
                }
            }
        }
        private bool isDeletable = true;

        /// <summary>
        /// The name and description of the taxonomy in all its languages
        /// </summary>
        public SimTaxonomyLocalization Localization { get; }

        /// <summary>
        /// The languages of the taxonomy. Adding a language gives the taxonomy and all its entries an empty name
        /// and description in it, removing a language removes it from all of them
        /// </summary>
        public ObservableCollection<CultureInfo> Languages { get; }

        /// <summary>
        /// The top-level entries of the taxonomy
        /// </summary>
        public ObservableCollection<SimTaxonomyEntry> Entries { get; }

        /// <inheritdoc />
        SimTaxonomy ISimTaxonomyElement.Taxonomy => this;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimTaxonomy class
        /// </summary>
        /// <param name="key">The key of the taxonomy</param>
        public SimTaxonomy(string key = null) : this(SimId.Empty, key) { }

        /// <summary>
        /// Initializes a new instance of the SimTaxonomy class with a given id (used while loading)
        /// </summary>
        /// <param name="id">The id of the taxonomy</param>
        /// <param name="key">The key of the taxonomy</param>
        public SimTaxonomy(SimId id, string key) : base(id)
        {
            this.key = key;
            this.Localization = new SimTaxonomyLocalization(this);
            this.Languages = new ObservableCollection<CultureInfo>();
            this.Languages.CollectionChanged += Languages_CollectionChanged;
            this.Entries = new SimTaxonomyEntryCollection(this, null);
        }

        #endregion

        /// <summary>
        /// Returns True when an entry of this taxonomy (at any depth) has the key
        /// </summary>
        /// <param name="key">The key</param>
        /// <returns>True when the key is in use, otherwise False</returns>
        public bool IsKeyInUse(string key)
        {
            return GetTaxonomyEntryByKey(key) != null;
        }

        /// <summary>
        /// Returns the entry (at any depth) with the key
        /// </summary>
        /// <param name="key">The key of the entry</param>
        /// <returns>The entry, or null when no entry has this key</returns>
        internal SimTaxonomyEntry GetTaxonomyEntryByKey(string key)
        {
            if (key == null)
                return null;
            return SimTaxonomyEntry.Flatten(this.Entries).FirstOrDefault(x => x.Key == key);
        }

        /// <inheritdoc />
        protected override void OnFactoryChanged(SimTaxonomyCollection newFactory, SimTaxonomyCollection oldFactory)
        {
            foreach (var entry in SimTaxonomyEntry.Flatten(this.Entries))
            {
                if (oldFactory != null)
                    oldFactory.UnregisterEntry(entry);
                entry.Factory = newFactory;
                if (newFactory != null)
                    newFactory.RegisterEntry(entry);
            }
        }

        /// <inheritdoc />
        void ISimTaxonomyElement.OnLocalizationChanged()
        {
            NotifyPropertyChanged(nameof(Localization));
        }

        private void Languages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var cultures = this.Languages.ToList();
            var elements = SimTaxonomyEntry.Flatten(this.Entries).Select(x => x.Localization).Prepend(this.Localization).ToList();

            foreach (var localization in elements)
            {
                foreach (var removed in localization.Entries.Keys.Where(x => !cultures.Contains(x)).ToList())
                    localization.RemoveLanguage(removed);
                foreach (var culture in cultures)
                    localization.AddLanguage(culture);
            }
        }
    }
}
