/*
 * A checkable filter item for one taxonomy entry in the network editor's filter tree. Setting
 * IsChecked hands the item to the editor's HandleFilterChange. AddFilter and RemoveFilter put or
 * take the matching HasComponentTaxonomyEntryFilter in the editor's ActiveFilters.
 */
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Utils;
using System.Linq;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    public class FilterTaxEntryFilterItemVM : BaseFilterItemVM
    {
        public SimTaxonomyEntry TaxonomyEntry { get; set; }

        private bool isChecked;
        public override bool IsChecked
        {
            get { return isChecked; }
            // There is no equality check here, so assigning the same value again still calls
            // HandleFilterChange and raises the notification; this happens when the show-all
            // taxonomy item sets every entry at once.
            set
            {
                isChecked = value;
                this.EditorVM.HandleFilterChange(this);
                this.NotifyPropertyChanged(nameof(IsChecked));
            }
        }

        public override string Description
        {
            get { return TaxonomyLocalizationUtils.GetDisplayName(TaxonomyEntry); }
        }

        public FilterTaxEntryFilterItemVM(SimTaxonomyEntry entry, SimNetworkEditorWidgetVM editorWidgetVM) : base(editorWidgetVM)
        {
            this.TaxonomyEntry = entry;
        }

        public override void AddFilter()
        {
            // The match is by entry, so repeated AddFilter calls leave at most one filter per
            // taxonomy entry.
            if (!this.EditorVM.ActiveFilters.Any(t => t is HasComponentTaxonomyEntryFilter c && c.Entry == TaxonomyEntry))
            {
                this.EditorVM.ActiveFilters.Add(new HasComponentTaxonomyEntryFilter(TaxonomyEntry));
            }
        }                                                   

        public override void RemoveFilter()
        {
            var entries = this.EditorVM.ActiveFilters.FirstOrDefault(t => t is HasComponentTaxonomyEntryFilter c && c.Entry == TaxonomyEntry);

            if (entries != null)
            {
                this.EditorVM.ActiveFilters.Remove(entries);
            }
        }
    }
}
