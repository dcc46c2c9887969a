using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Collections;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI;
using System.Collections.Generic;
using System.Linq;
using SIMULTAN.Data.Taxonomy;
using System.Collections.Specialized;
using SIMULTAN.Utils;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.Taxonomies
{
    /// <summary>
    /// Class encapsulating functionalities for a Taxonomy in a listview
    /// </summary>
    public class TaxonomyListTaxonomyVM : BaseTaxonomyListItemVM
    {
        /// <summary>
        /// The key of the attached taxonomy
        /// </summary>
        public string Key { get { return Taxonomy.Key; } }
        /// <summary>
        /// The attached SimTaxonomy
        /// </summary>
        public override SimTaxonomy Taxonomy { get; }
        /// <summary>
        /// The currently selected localization
        /// </summary>
        public TaxonomyLocalizationVM Localization { get; }

        /// <summary>
        /// Indicates if the taxonomy object is editable or not
        /// </summary>
        public override bool IsReadonly { get { return base.IsReadonly || Taxonomy.IsReadonly; } }

        /// <summary>
        /// A sorted and filtered view of the entries in the taxonomy
        /// </summary>
        public ICollectionView EntriesView { get; private set; }

        /// <inheritdoc/>
        public override IEnumerable Children => EntriesView;
        /// <inheritdoc/>
        public override IEnumerable UnfilteredChildren => Entries;

        /// <summary>
        /// Command for a Taxonomy to export taxonomies
        /// </summary>
        public LCommand ExportTaxonomiesCommand { get; }

        /// <summary>
        /// Creates a new TaxonomyListTaxonomyVM using a taxonomy, a service provider and the parent editor widget.
        /// </summary>
        /// <param name="taxonomy">The attached taxonomy</param>
        /// <param name="serviceProvider">A service provider</param>
        /// <param name="taxonomyEditorVM">The parent taxonomy editor</param>
        public TaxonomyListTaxonomyVM(SimTaxonomy taxonomy, IServicesProvider serviceProvider, TaxonomyEditorWidgetVM taxonomyEditorVM) : base(serviceProvider, taxonomyEditorVM, null)
        {
            if (taxonomy == null) { throw new ArgumentNullException(nameof(taxonomy)); }

            this.Taxonomy = taxonomy;
            this.Taxonomy.PropertyChanged += Taxonomy_PropertyChanged;
            this.Taxonomy.Entries.CollectionChanged += Entries_CollectionChanged;

            this.Localization = new TaxonomyLocalizationVM(Taxonomy.Localization, taxonomyEditorVM.SelectedLanguage);
            this.Localization.PropertyChanged += Localization_PropertyChanged;

            // The default view is shared by every consumer of Entries, so the sort and filter set
            // here apply wherever that collection is bound through the default view.
            this.EntriesView = CollectionViewSource.GetDefaultView(this.Entries);
            // Sorting uses SortName while live sorting watches Name, so an edit only re-sorts when
            // it raises a change for Localization.Name.
            this.EntriesView.SortDescriptions.Add(new SortDescription(nameof(Localization) + "." + nameof(Localization.SortName), ListSortDirection.Ascending));
            ((ListCollectionView)this.EntriesView).IsLiveSorting = true;
            ((ListCollectionView)this.EntriesView).LiveSortingProperties.Add(nameof(Localization) + "." + nameof(Localization.Name));

            this.ExportTaxonomiesCommand = new LCommand(x => { this.TaxonomyEditorVM.OnExportTaxonomies(); }, x => { return this.TaxonomyEditorVM.OnExportTaxonomies_CanExecute(); });
            // Entries are filled before the filter is set; EntriesView.Filter then admits only
            // entry view models whose IsMatch is true.
            this.PopuplateList();
            EntriesView.Filter = FieldsViewFilter;
        }

        #region MODEL CHANGED

        /// <summary>
        /// List of property changed notification translation. Key: SimTaxonomy property changed notify, Value: List of TaxonomyListEntry property changed notify to fire
        /// </summary>
        private static Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            { nameof(SimTaxonomy.Key), new List<string>(){ nameof(Key) } },
        };

        /// <summary>
        /// PropertyChanged callback for the wrapped SimTaxonomy
        /// </summary>
        /// <param name="sender">The wrapped taxonomy</param>
        /// <param name="e">Event arguments</param>
        private void Taxonomy_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only mapped property names are forwarded; any other change on the taxonomy raises
            // nothing here.
            if (propertyTranslation.TryGetValue(e.PropertyName, out var list))
            {
                list.ForEach(x => NotifyPropertyChanged(x));
            }
        }

        /// <summary>
        /// PropertyChanged callback for the currently selected localization
        /// </summary>
        /// <param name="sender">The localization</param>
        /// <param name="e">Event arguments</param>
        private void Localization_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// CollectionChanged callback for the SimTaxonomy entries
        /// </summary>
        /// <param name="sender">SimTaxonomy.Enries</param>
        /// <param name="e">Event.Arguments</param>
        private void Entries_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are mirrored into Entries; Replace, Move or Reset on the
            // taxonomy's entries throws instead of leaving the two lists out of step.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var entry in e.NewItems.Cast<SimTaxonomyEntry>())
                    {
                        AddTaxonomyEntryVM(entry);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var entry in e.OldItems.Cast<SimTaxonomyEntry>())
                    {
                        // An entry with no matching view model is skipped, so a removal that was
                        // never mirrored does not throw.
                        var entryVM = Entries.FirstOrDefault(x => x.TaxonomyEntry == entry);
                        if (entryVM != null) { RemoveTaxonomyEntryVM(entryVM); }
                    }
                    break;
                default:
                    throw new NotImplementedException("This action is not supported.");
            }
        }

        /// <summary>
        /// Populates the Entries collection from the attached SimTaxonomy
        /// </summary>
        private void PopuplateList()
        {
            foreach (var x in this.Taxonomy.Entries)
            {
                this.AddTaxonomyEntryVM(x);
            }
        }

        /// <summary>
        /// Adds a new <see cref="TaxonomyListEntryVM"/> for the specified <see cref="SimTaxonomyEntry"/>
        /// </summary>
        /// <param name="entry">The taxonomy entry</param>
        /// <returns>The (new) TaxonomyListEntry</returns>
        private TaxonomyListEntryVM AddTaxonomyEntryVM(SimTaxonomyEntry entry)
        {
            var entryVM = new TaxonomyListEntryVM(entry, this, this.ServiceProvider, this.TaxonomyEditorVM, this);
            this.Entries.Add(entryVM);
            return entryVM;
        }

        /// <summary>
        /// Removes the specified <see cref="TaxonomyListEntryVM"/>
        /// </summary>
        /// <param name="vm">The taxonomy entry list item</param>
        private void RemoveTaxonomyEntryVM(TaxonomyListEntryVM vm)
        {
            // The view model is taken out of Entries before it is disposed, so the view never
            // holds a disposed item.
            this.Entries.Remove(vm);
            vm.Dispose();
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Adds this taxonomy and all selected taxonomy entries to the resultList
        /// </summary>
        /// <param name="resultList">Selected child source</param>
        public override void GetSelectedChildren(IList<BaseTaxonomyListItemVM> resultList)
        {
            if (IsSelected) { resultList.Add(this); }
            // Selection is collected depth first: this taxonomy, if selected, comes before its
            // selected entries.
            Entries.ForEach(x => x.GetSelectedChildren(resultList));
        }

        /// <inheritdoc/>
        public override (object, DragDropEffects, string) AcceptsDrop(IDataObject data)
        {
            // A move is accepted only when the taxonomy is editable and every dragged entry
            // already belongs to this same taxonomy; a mixed drag is refused whole.
            if (!IsReadonly &&
                data.GetDataPresent(typeof(List<TaxonomyListEntryVM>)) &&
                ((List<TaxonomyListEntryVM>)data.GetData(typeof(List<TaxonomyListEntryVM>))).All(x => x.TaxonomyEntry.Taxonomy == this.Taxonomy))
            {
                return (this, DragDropEffects.Move, null);
            }
            else
            {
                return (this, DragDropEffects.None, null);
            }
        }

        /// <inheritdoc/>
        public override void Drop(IDataObject data, DragDropEffects effect)
        {
            // Only Move is handled; any other effect throws, which matches AcceptsDrop offering
            // only Move or None.
            if (effect != DragDropEffects.Move)
            {
                throw new Exception("Only move operation is allowed on SimTaxonomyEntries");
            }

            if (data.GetDataPresent(typeof(List<TaxonomyListEntryVM>)))
            {
                var source = ((List<TaxonomyListEntryVM>)data.GetData(typeof(List<TaxonomyListEntryVM>)))
                    .Select(x => x.TaxonomyEntry);

                TaxonomyEditorVM.MoveTaxonomyEntries(source, this);
            }
        }

        /// <summary>
        /// Notifies the parent editor widget to remove this taxonomy
        /// </summary>
        internal override void Remove()
        {
            this.TaxonomyEditorVM.RemoveTaxonomy(this);
        }

        #endregion

        #region FILTERING

        /// <inheritdoc/>
        public override bool Filter(IFilter filter, Regex highlightRegex)
        {
            bool isMatch = base.Filter(filter, highlightRegex);

            // Entries hold their own IsMatch, so the view is refreshed after the base filter pass
            // to re-run FieldsViewFilter on them.
            EntriesView.Refresh();

            return isMatch;
        }

        /// <summary>
        /// A default filter predicate, filtering by everything
        /// </summary>
        /// <param name="obj">The object to filter by</param>
        /// <returns>True, if the object matches the filter</returns>
        private bool FieldsViewFilter(object obj)
        {
            if (obj is TaxonomyListEntryVM vm)
            {
                return vm.IsMatch;
            }

            // Anything other than an entry view model is hidden.
            return false;
        }

        #endregion

        #region DISPOSE

        /// <inheritdoc/>
        public override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                // Handlers are detached from the taxonomy first so a late change cannot reach a
                // disposed view model.
                Taxonomy.PropertyChanged -= Taxonomy_PropertyChanged;
                Taxonomy.Entries.CollectionChanged -= Entries_CollectionChanged;

                Localization.PropertyChanged -= Localization_PropertyChanged;
                Localization.Dispose();

                foreach (var entry in this.Entries)
                {
                    // Child entries are disposed with the same flag; the IsDisposed flag is not
                    // set here.
                    entry.Dispose(disposing);
                }
            }
        }

        #endregion

        #region CULTURE

        /// <inheritdoc/>
        public override void NotifyDisplayLanguageChanged()
        {
            // The taxonomy's own localization is switched before the entries are told, both using
            // the editor's selected language.
            Localization.UpdateCurrentLocalization(TaxonomyEditorVM.SelectedLanguage);

            Entries.ForEach(x => x.NotifyDisplayLanguageChanged());
        }

        #endregion
    }
}
