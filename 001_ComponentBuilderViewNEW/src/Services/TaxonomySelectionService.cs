/*
 * Shows a modal dialog over the open project's taxonomies and returns the taxonomy or taxonomies
 * the user chose. Both methods return null at once when no project is open. They also return null
 * when the dialog is not confirmed or no taxonomy entry was selected. The dialog is owned by the
 * given window, falling back to the window passed to the constructor.
 */
using ComponentBuilder.ViewNEW.Taxonomies;
using ComponentBuilder.ViewNEW.Taxonomies.TaxonomySelection;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI.Services;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.Services
{
    public class TaxonomySelectionService : ITaxonomySelectionService
    {
        private Window defaultOwner;
        MainWindowContent.MainWindowVM mainWindowVM;
        public TaxonomySelectionService(Window defaultOwner, MainWindowContent.MainWindowVM mainWindowVM)
        {
            this.defaultOwner = defaultOwner;
            this.mainWindowVM = mainWindowVM;
        }

        public SimTaxonomy SelectTaxonomy(SimTaxonomy currentSelection = null, Window owner = null)
        {
            if (!mainWindowVM.IsProjectOpen) return null;

            var vm = new TaxonomySelectionDialogVM(mainWindowVM.ProjectData.Taxonomies, mainWindowVM, mainWindowVM.ServiceProvider);
            var dialog = new TaxonomySelectionDialog(vm) { Owner = owner ?? defaultOwner };
            // ShowWindowDialog gives a nullable bool, so only an explicit true counts as
            // confirmation. After that, only the first selected entry is checked, and null is
            // returned unless it is a taxonomy entry.
            if (dialog.ShowWindowDialog() == true)
                if (vm.TaxonomyListVM.SelectedTaxonomyEntries.FirstOrDefault() is TaxonomyListTaxonomyVM selected) return selected.Taxonomy;

            return null;
        }

        public IEnumerable<SimTaxonomy> SelectTaxonomies(SimTaxonomy currentSelection = null, Window owner = null)
        {
            if (!mainWindowVM.IsProjectOpen) return null;

            var vm = new TaxonomySelectionDialogVM(mainWindowVM.ProjectData.Taxonomies, mainWindowVM, mainWindowVM.ServiceProvider);
            // Multiple selection lets the list hold several entries. Any entry that is not a
            // taxonomy entry is dropped by OfType below.
            vm.SelectionMode = System.Windows.Controls.SelectionMode.Multiple;
            var dialog = new TaxonomySelectionDialog(vm) { Owner = owner ?? defaultOwner };

            if (dialog.ShowWindowDialog() == true)
            {
                var selected = vm.TaxonomyListVM.SelectedTaxonomyEntries.OfType<TaxonomyListTaxonomyVM>();
                // The result is a deferred query over the dialog's selection. An empty selection
                // yields null rather than an empty sequence.
                if (selected.Any()) return selected.Select(x => x.Taxonomy);
            }

            return null;
        }
    }
}
