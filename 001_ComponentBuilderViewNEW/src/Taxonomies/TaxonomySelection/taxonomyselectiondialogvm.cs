using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ComponentBuilder.ViewNEW.Taxonomies.TaxonomySelection
{
    /// <summary>
    /// ViewModel for the <see cref="TaxonomySelectionDialog"/>
    /// </summary>
    public class TaxonomySelectionDialogVM : ViewModelBase
    {
        private IFilter currentFilter;
        private Regex currentHighlightRegex;

        private ReadonlyTaxonomyEditorWidgetVM taxonomyListVM;
        /// <summary>
        /// Gets or sets the taxonomy tree editor widget
        /// </summary>
        public ReadonlyTaxonomyEditorWidgetVM TaxonomyListVM
        {
            get { return taxonomyListVM; }
            // The change notification is raised with the name of the backing field, which differs
            // in case from the property name.
            set { if (taxonomyListVM != value) { taxonomyListVM = value; NotifyPropertyChanged(nameof(taxonomyListVM)); } }
        }

        private SimTaxonomyEntry currentTaxonomyEntry;
        /// <summary>
        /// Gets the currently selected taxonomy entry
        /// </summary>
        public SimTaxonomyEntry CurrentTaxonomyEntry
        {
            get { return currentTaxonomyEntry; }
            set
            {
                if (currentTaxonomyEntry != value)
                {
                    currentTaxonomyEntry = value;
                    NotifyPropertyChanged(nameof(CurrentTaxonomyEntry));
                }
            }
        }

        private SelectionMode selectionMode;
        /// <summary>
        /// Gets or sets the selection mode of this widget
        /// </summary>
        public SelectionMode SelectionMode
        {
            get { return selectionMode; }
            set
            {
                if (this.selectionMode != value)
                {
                    this.selectionMode = value;
                    this.NotifyPropertyChanged(nameof(SelectionMode));
                }
            }
        }


        /// <summary>
        /// Creates a new instance of <see cref="TaxonomySelectionDialogVM"/>
        /// </summary>
        /// <param name="taxonomies">The taxonomy collection to display and edit</param>
        /// <param name="mainWindowVM">The main window</param>
        /// <param name="serviceProvider">The service provider</param>
        public TaxonomySelectionDialogVM(SimTaxonomyCollection taxonomies, MainWindowVM mainWindowVM, IServicesProvider serviceProvider)
        {
            this.TaxonomyListVM = new ReadonlyTaxonomyEditorWidgetVM(taxonomies, mainWindowVM, serviceProvider);
        }

        public void InitView()
        {
            this.UpdateCurrentSelection();
        }

        private void UpdateCurrentSelection()
        {
            // This does nothing until CurrentTaxonomyEntry has been set. The constructor never
            // sets it, so it has to be assigned before InitView runs.
            if (this.TaxonomyListVM != null && this.CurrentTaxonomyEntry != null)
            {
                // The hierarchy runs from the root down to the entry's own view model. The last
                // item is the entry, and every item before it is an ancestor.
                var taxonomyVMHierarchy = this.TaxonomyListVM.GetVMHierarchy(this.CurrentTaxonomyEntry);
                if (taxonomyVMHierarchy != null && taxonomyVMHierarchy.Count > 0)
                {
                    //expand all but last one
                    for (int i = 0; i < taxonomyVMHierarchy.Count - 1; i++)
                        taxonomyVMHierarchy[i].IsExpanded = true;

                    //select last one
                    var currentVM = taxonomyVMHierarchy[taxonomyVMHierarchy.Count - 1];
                    currentVM.IsSelected = true;

                    // BringIntoView is queued on the dispatcher so it runs after the expanded
                    // nodes have generated their tree items. Calling it straight away could find
                    // the item not yet laid out.
                    Dispatcher.CurrentDispatcher.BeginInvoke(() =>
                    {
                        currentVM.BringIntoView();
                    });
                }
            }
        }

        /// <summary>
        /// Filters the taxonomy tree
        /// </summary>
        /// <param name="filter">The filter to apply</param>
        /// <param name="highlightRegex">The regular expression for highlighing matched entries</param>
        public void Filter(IFilter filter, Regex highlightRegex)
        {
            // The filter and regex are kept in fields so the current search state stays available
            // after the call.
            this.currentFilter = filter;
            this.currentHighlightRegex = highlightRegex;

            this.TaxonomyListVM.Filter(currentFilter, currentHighlightRegex);
        }

        /// <summary>
        /// Handles a selection change in the tree view
        /// </summary>
        /// <param name="reason">The reason for the selection change</param>
        public void OnSelectionChanged(MultiSelectionChangedReason reason)
        {
            // This writes the backing field directly, so no change notification is raised for
            // CurrentTaxonomyEntry.
            this.currentTaxonomyEntry = null;

            this.TaxonomyListVM?.SelectionChanged(reason);
        }
    }
}
