/*
 * Shows the taxonomy selection dialog over the open project's taxonomies and returns either the
 * single chosen entry or every chosen entry. Both methods return null when no project is open,
 * when the dialog is not confirmed, or when no entry view model was selected. Callers therefore
 * get null rather than an empty result.
 */
using ComponentBuilder.ViewNEW.MainWindowContent;
using ComponentBuilder.ViewNEW.Taxonomies;
using ComponentBuilder.ViewNEW.Taxonomies.TaxonomySelection;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI.Services;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.Services
{
    internal class TaxonomyEntrySelectionService : ITaxonomyEntrySelectionService
    {
        /// <summary>
        /// Becomes the dialog owner whenever the caller passes no owner.
        /// </summary>
        private Window defaultOwner;
        private MainWindowVM mainWindowVM;

        public TaxonomyEntrySelectionService(Window defaultOwner, MainWindowVM mainWindowVM)
        {
            this.defaultOwner = defaultOwner;
            this.mainWindowVM = mainWindowVM;
        }

        /// <inheritdoc/>
        public SimTaxonomyEntry SelectTaxonomyEntry(SimTaxonomyEntry currentSelection = null, Window owner = null)
        {
            if (!mainWindowVM.IsProjectOpen)
                return null;

            var vm = new TaxonomySelectionDialogVM(this.mainWindowVM.ProjectData.Taxonomies, mainWindowVM, this.mainWindowVM.ServiceProvider);
            // A given entry is preset as the dialog's current entry; null keeps the dialog's own
            // default.
            if (currentSelection != null)
                vm.CurrentTaxonomyEntry = currentSelection;
            var dlg = new TaxonomySelectionDialog(vm);
            dlg.Owner = owner != null ? owner : this.defaultOwner;

            var res = dlg.ShowWindowDialog();
            if (res == true)
            {
                // Only the first selected item counts, and only if it is a TaxonomyListEntryVM;
                // any other kind of item leads to null.
                var selectedEntry = vm.TaxonomyListVM.SelectedTaxonomyEntries.FirstOrDefault() as TaxonomyListEntryVM;
                if (selectedEntry != null)
                    return selectedEntry.TaxonomyEntry;
            }

            return null;
        }

        /// <inheritdoc/>
        public IEnumerable<SimTaxonomyEntry> SelectTaxonomyEntries(SimTaxonomyEntry currentSelection = null, Window owner = null)
        {
            if (!mainWindowVM.IsProjectOpen)
                return null;

            var vm = new TaxonomySelectionDialogVM(this.mainWindowVM.ProjectData.Taxonomies, mainWindowVM, this.mainWindowVM.ServiceProvider);
            // Multiple selection is the only setup difference from SelectTaxonomyEntry; the rest
            // of the flow is the same.
            vm.SelectionMode = System.Windows.Controls.SelectionMode.Multiple;
            if (currentSelection != null)
                vm.CurrentTaxonomyEntry = currentSelection;
            var dlg = new TaxonomySelectionDialog(vm);
            dlg.Owner = owner != null ? owner : this.defaultOwner;

            var res = dlg.ShowWindowDialog();
            if (res == true)
            {
                // OfType drops selected items that are not entry view models, and the returned
                // entries are projected lazily from the remaining view models.
                var selectedEntries = vm.TaxonomyListVM.SelectedTaxonomyEntries.OfType<TaxonomyListEntryVM>();
                if (selectedEntries.Any())
                    return selectedEntries.Select(e => e.TaxonomyEntry);
            }

            return null;
        }
    }
}
