/*
 * A parent filter item that holds one child item per taxonomy entry and checks or unchecks all of
 * them at once. Its own AddFilter and RemoveFilter do nothing, so any filtering comes from the
 * children. The tree shows the children through a collection view over the same list.
 */
using SIMULTAN.UI.Filters;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    public class ShowAllTaxEntriesFilterItemVM : BaseFilterItemVM
    {
        public override string Description
        {
            get { return SIMULTAN.Lang.SIMNW_EDITOR_FILTER_SHOWALLTAXS_NAME; }
        }

        private bool isChecked;
        public override bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                // Each child's setter, with its own HandleFilterChange call, runs before this
                // item's HandleFilterChange call.
                TaxonomyEntries.ForEach(t => t.IsChecked = value);
                this.EditorVM.HandleFilterChange(this);
                this.NotifyPropertyChanged(nameof(IsChecked));
            }
        }

        public ObservableCollection<FilterTaxEntryFilterItemVM> TaxonomyEntries { get; set; }

        public ICollectionView TaxonomyEntriesView { get; private set; }

        public override System.Collections.IEnumerable Children => this.TaxonomyEntriesView;
        public override System.Collections.IEnumerable UnfilteredChildren => this.TaxonomyEntries;

        public ShowAllTaxEntriesFilterItemVM(SimNetworkEditorWidgetVM editorWidgetVM, List<SIMULTAN.Data.Taxonomy.SimTaxonomyEntry> entries)
            : base(editorWidgetVM)
        {
            this.TaxonomyEntries = new ObservableCollection<FilterTaxEntryFilterItemVM>();
            foreach (var c in entries)
            {
                this.TaxonomyEntries.Add(new FilterTaxEntryFilterItemVM(c, editorWidgetVM));
            }

            // Children returns this view and UnfilteredChildren returns the raw list; entries
            // added to TaxonomyEntries later also appear in the view.
            this.TaxonomyEntriesView = new ListCollectionView(this.TaxonomyEntries);
        }

        public override void AddFilter() //nothing to do here
        {

        }

        public override void RemoveFilter() //nothing to do here
        {

        }
    }
}
