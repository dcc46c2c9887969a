using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI.Filters;
using SIMULTAN.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.Taxonomies
{
    /// <summary>
    /// Class encapsulating a <see cref="SimTaxonomyEntry"/> in the taxonomy tree
    /// </summary>
    public class TaxonomyListEntryVM : BaseTaxonomyListItemVM
    {
        #region PROPERTIES

        /// <summary>
        /// The attached taxonomy entry
        /// </summary>
        public SimTaxonomyEntry TaxonomyEntry { get; }

        /// <summary>
        /// The view model of the taxonomy this entry belongs to
        /// </summary>
        public TaxonomyListTaxonomyVM TaxonomyVM { get; }

        /// <inheritdoc/>
        public override SimTaxonomy Taxonomy => TaxonomyEntry.Taxonomy;

        /// <summary>
        /// Indicates if the entry can not be edited (the editor or the taxonomy is read-only)
        /// </summary>
        public override bool IsReadonly => base.IsReadonly || (Taxonomy != null && Taxonomy.IsReadonly);

        /// <summary>
        /// The key of the attached taxonomy entry
        /// </summary>
        public string Key => TaxonomyEntry.Key;

        /// <summary>
        /// The localization of the entry in the selected language
        /// </summary>
        public TaxonomyLocalizationVM Localization { get; }

        /// <summary>
        /// A sorted and filtered view of the child entries
        /// </summary>
        public ICollectionView EntriesView { get; }

        /// <inheritdoc/>
        public override IEnumerable Children => EntriesView;
        /// <inheritdoc/>
        public override IEnumerable UnfilteredChildren => Entries;

        #endregion

        /// <summary>
        /// Creates a new <see cref="TaxonomyListEntryVM"/>
        /// </summary>
        /// <param name="entry">The attached taxonomy entry</param>
        /// <param name="taxonomyVM">The view model of the taxonomy the entry belongs to</param>
        /// <param name="serviceProvider">The services of the application</param>
        /// <param name="taxonomyEditorVM">The parent taxonomy editor</param>
        /// <param name="parentVM">The parent item (the taxonomy or the parent entry)</param>
        public TaxonomyListEntryVM(SimTaxonomyEntry entry, TaxonomyListTaxonomyVM taxonomyVM, IServicesProvider serviceProvider,
            TaxonomyEditorWidgetVM taxonomyEditorVM, BaseTaxonomyListItemVM parentVM)
            : base(serviceProvider, taxonomyEditorVM, parentVM)
        {
            if (entry == null) { throw new ArgumentNullException(nameof(entry)); }

            this.TaxonomyEntry = entry;
            this.TaxonomyVM = taxonomyVM;
            this.TaxonomyEntry.PropertyChanged += TaxonomyEntry_PropertyChanged;
            this.TaxonomyEntry.Children.CollectionChanged += Children_CollectionChanged;

            this.Localization = new TaxonomyLocalizationVM(entry.Localization, taxonomyEditorVM.SelectedLanguage);

            this.EntriesView = CollectionViewSource.GetDefaultView(this.Entries);
            this.EntriesView.SortDescriptions.Add(new SortDescription(nameof(Localization) + "." + nameof(Localization.SortName), ListSortDirection.Ascending));
            ((ListCollectionView)this.EntriesView).IsLiveSorting = true;
            ((ListCollectionView)this.EntriesView).LiveSortingProperties.Add(nameof(Localization) + "." + nameof(Localization.Name));

            foreach (var child in this.TaxonomyEntry.Children)
                AddTaxonomyEntryVM(child);
            this.EntriesView.Filter = x => x is TaxonomyListEntryVM vm && vm.IsMatch;
        }

        #region MODEL CHANGED

        private void TaxonomyEntry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SimTaxonomyEntry.Key))
                NotifyPropertyChanged(nameof(Key));
        }

        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var entry in e.NewItems.Cast<SimTaxonomyEntry>())
                        AddTaxonomyEntryVM(entry);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var entry in e.OldItems.Cast<SimTaxonomyEntry>())
                    {
                        var entryVM = Entries.FirstOrDefault(x => x.TaxonomyEntry == entry);
                        if (entryVM != null)
                        {
                            Entries.Remove(entryVM);
                            entryVM.Dispose();
                        }
                    }
                    break;
                default:
                    throw new NotImplementedException("This action is not supported.");
            }
        }

        private void AddTaxonomyEntryVM(SimTaxonomyEntry entry)
        {
            this.Entries.Add(new TaxonomyListEntryVM(entry, this.TaxonomyVM, this.ServiceProvider, this.TaxonomyEditorVM, this));
        }

        #endregion

        #region METHODS

        /// <inheritdoc/>
        public override void GetSelectedChildren(IList<BaseTaxonomyListItemVM> resultList)
        {
            if (IsSelected) { resultList.Add(this); }
            Entries.ForEach(x => x.GetSelectedChildren(resultList));
        }

        /// <inheritdoc/>
        public override (object, DragDropEffects, string) AcceptsDrop(IDataObject data)
        {
            // Entries of the same taxonomy may be moved below this entry, but not below themselves or their descendants
            if (!IsReadonly && data.GetDataPresent(typeof(List<TaxonomyListEntryVM>)))
            {
                var dragged = (List<TaxonomyListEntryVM>)data.GetData(typeof(List<TaxonomyListEntryVM>));
                if (dragged.All(x => x.TaxonomyEntry.Taxonomy == this.Taxonomy && !IsSelfOrChildOf(x.TaxonomyEntry)))
                    return (this, DragDropEffects.Move, null);
            }

            return (this, DragDropEffects.None, null);
        }

        /// <inheritdoc/>
        public override void Drop(IDataObject data, DragDropEffects effect)
        {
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
        /// Returns True when the attached entry is the given entry or lies below it
        /// </summary>
        private bool IsSelfOrChildOf(SimTaxonomyEntry entry)
        {
            for (var current = this.TaxonomyEntry; current != null; current = current.Parent)
            {
                if (current == entry)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the attached entry from its parent entry or taxonomy
        /// </summary>
        internal override void Remove()
        {
            if (this.TaxonomyEntry.Parent != null)
                this.TaxonomyEntry.Parent.Children.Remove(this.TaxonomyEntry);
            else
                this.TaxonomyEntry.Taxonomy?.Entries.Remove(this.TaxonomyEntry);
        }

        #endregion

        #region FILTERING

        /// <inheritdoc/>
        public override bool Filter(IFilter filter, Regex highlightRegex)
        {
            bool isMatch = base.Filter(filter, highlightRegex);
            EntriesView.Refresh();
            return isMatch;
        }

        #endregion

        #region CULTURE

        /// <inheritdoc/>
        public override void NotifyDisplayLanguageChanged()
        {
            Localization.UpdateCurrentLocalization(TaxonomyEditorVM.SelectedLanguage);
            Entries.ForEach(x => x.NotifyDisplayLanguageChanged());
        }

        #endregion

        #region DISPOSE

        /// <inheritdoc/>
        public override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                TaxonomyEntry.PropertyChanged -= TaxonomyEntry_PropertyChanged;
                TaxonomyEntry.Children.CollectionChanged -= Children_CollectionChanged;
                Localization.Dispose();

                foreach (var entry in this.Entries)
                    entry.Dispose(disposing);
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
