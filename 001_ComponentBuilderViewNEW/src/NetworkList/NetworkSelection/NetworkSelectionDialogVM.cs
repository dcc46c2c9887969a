using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Serializer.SimGeo;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Filters;
using System.Text.RegularExpressions;

namespace ComponentBuilder.ViewNEW.NetworkList.NetworkSelection
{
    /// <summary>
    /// ViewModel for the Network selection dialog
    /// </summary>
    public class NetworkSelectionDialogVM : ViewModelBase
    {
        #region fields

        /// <summary>
        /// Holds the ViewModel for the NetworkListWidget showing the networks
        /// </summary>
        private ReadOnlyNetworkListVM networkListVM;

        /// <summary>
        /// Holds the ViewModel for the NetworkListWidget showing the networks
        /// </summary>
        public ReadOnlyNetworkListVM NetworkListVM { get { return networkListVM; } private set { networkListVM = value; NotifyPropertyChanged(); } }

        /// <summary>
        /// Holds the current filter
        /// </summary>
        private IFilter currentFilter;
        /// <summary>
        /// Holds the current highlight RegEx
        /// </summary>
        private Regex currentHighlightRegex;


        /// <summary>
        /// Holds the currently selected network
        /// </summary>
        private INetwork currentNetwork;

        /// <summary>
        /// Holds the currently selected network
        /// </summary>
        public INetwork CurrentNetwork { get => currentNetwork; set { currentNetwork = value; NotifyPropertyChanged(); } }


        /// <summary>
        /// Holds the frontend filter
        /// </summary>
        private IFilter<BaseNetworkListVM> additionalFilter;
        /// <summary>
        /// Holds the frontend filter
        /// </summary>
        public IFilter<BaseNetworkListVM> AdditionalFilter
        {
            get => additionalFilter;
            set
            {
                this.additionalFilter = value;
                // The value is applied directly only while no filter is active. After the first
                // non-null assignment, currentFilter is no longer null, so later assignments take
                // effect only at the next search.
                if (this.currentFilter == null)
                {
                    this.currentFilter = value;
                    // The stored highlight is reused so that an earlier highlight is kept.
                    this.NetworkListVM?.Filter(this.currentFilter, this.currentHighlightRegex);
                }
            }
        }

        /// <summary>
        /// Filter which decides what can be selected
        /// </summary>
        private IFilter<BaseNetworkListVM> selectionFilter;
        /// <summary>
        /// Filter which decides what can be selected
        /// </summary>
        public IFilter<BaseNetworkListVM> SelectionFilter
        {
            get => selectionFilter;
            set
            {
                this.selectionFilter = value;
                // The value is forwarded so the list decides what can be selected.
                if (this.NetworkListVM != null)
                    this.NetworkListVM.SelectionFilter = SelectionFilter;
            }
        }

        #endregion

        /// <summary>
        /// Creates a new instance of <see cref="NetworkSelectionDialogVM"/>
        /// </summary>
        /// <param name="mainVM"></param>
        public NetworkSelectionDialogVM(MainWindowVM mainVM)
        {
            // The read-only list uses the main window's service provider.
            this.NetworkListVM = new ReadOnlyNetworkListVM(mainVM, mainVM.ServiceProvider);
        }

        /// <summary>
        /// Filters the network list
        /// </summary>
        /// <param name="filter">The filter</param>
        /// <param name="highlightRegex">The highlight regex</param>
        public void Filter(IFilter filter, Regex highlightRegex)
        {
            this.currentFilter = filter;
            // The filter and highlight are remembered so the AdditionalFilter setter can reapply
            // them.
            this.currentHighlightRegex = highlightRegex;
            this.NetworkListVM.Filter(filter, highlightRegex);
        }

        /// <summary>
        /// Invalidates the current network when the selection in the tree view changes
        /// </summary>
        /// <param name="reason"></param>
        public void OnSelectionChanged(MultiSelectionChangedReason reason)
        {
            // This writes the backing field directly, so no PropertyChanged is raised for
            // CurrentNetwork.
            this.currentNetwork = null;
            this.NetworkListVM?.OnSelectionChanged();
        }

        /// <summary>
        /// Initializes the tree view (selecting the already chosen network, expanding all branches to get there)
        /// </summary>
        public void InitView()
        {
            // CurrentNetwork must be set before the dialog is constructed, because the dialog
            // calls this method first.
            if (CurrentNetwork != null)
            {
                // The result is treated as the path from the root down to the network. Example:
                // with three entries, items 0 and 1 are expanded and item 2 is selected.
                var vm = this.NetworkListVM.GetVMHierarchy(this.CurrentNetwork);
                // A null or empty hierarchy leaves the tree untouched.
                if (vm != null && vm.Count > 0)
                {
                    for (int i = 0; i < vm.Count - 1; i++)
                        vm[i].IsExpanded = true;
                    vm[vm.Count - 1].IsSelected = true;
                }
            }
        }
    }
}
