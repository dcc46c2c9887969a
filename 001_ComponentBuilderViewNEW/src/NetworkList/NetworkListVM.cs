/*
 * Keeps a single sorted, filterable list of view models for a project's flow networks and sim
 * networks, and drives the commands that act on it. The constructor wraps the existing networks,
 * merges them into AllNetworks and binds a view over it. Change handlers on the project's
 * SimNetworks collection and on the network manager's NetworkRecord then add or remove items as
 * the data changes. Selection is gathered from the item trees in OnSelectionChanged and fills
 * SelectedNetworks, which in turn gates the commands. Project open and close events close editors,
 * switch notification suppression and, on close, dispose the items; flow network items are also
 * held in Networks, which hierarchy lookups, GetVM and DeselectAll search.
 */
namespace ComponentBuilder.ViewNEW.NetworkList
{
    using SIMULTAN;
    using SIMULTAN.Data.SimMath;
    using SIMULTAN.Data.SimNetworks;
    using SIMULTAN.Exceptions;
    using SIMULTAN.UI;
    using SIMULTAN.UI.Collections;
    using SIMULTAN.UI.Controls;
    using SIMULTAN.UI.Filters;
    using SIMULTAN.Utils;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Data;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using ComponentBuilder.ViewNEW.MainWindowContent;
    using ComponentBuilder.ViewNEW.NetworkEditor;
    using SIMULTAN.Data.Users;
    using System.Text.RegularExpressions;
    using SIMULTAN.Data.FlowNetworks;
    using SIMULTAN.UI.Services;
    using ComponentBuilder.ViewNEW.SimNetworkEditor;

    /// <summary>
    /// A ViewModel for the network list 
    /// </summary>
    [ContextRibbonGroup("PART_Contextual_NetworkList")]
    public class NetworkListVM : BaseDockWidgetVM
    {
        /// <summary>
        /// A collection of the flow network items
        /// </summary>
        public BulkObservableCollection<NetworkListNetworkVM> Networks { get; private set; }

        /// <summary>
        /// Holds items for sim networks whose ParentNetwork is null, filled by InitSimNetworks;
        /// items added later by the change handler go through AddItem and land in AllNetworks only.
        /// </summary>
        public BulkObservableCollection<SimNetworkListNetworkVM> SimNetworks { get; private set; }

        /// <summary>
        /// Source of NetworksView: sim network items are added first, then flow network items, then
        /// anything added later through AddItem; the view sorts by Name, so this order is not what
        /// the user sees.
        /// </summary>
        public BulkObservableCollection<BaseNetworkListNetworkVM> AllNetworks{ get; private set; }

        public ICollectionView NetworksView { get; private set; }
        public ICollectionView SimNetworksView { get; private set; }

        /// <summary>
        /// Is a project opened
        /// </summary>
        public bool HasProject { get { return MainWindowVM.IsProjectOpen; } }

        /// <summary>
        /// The main window viewmodel
        /// </summary>
        public MainWindowVM MainWindowVM { get; }

        /// <summary>
        /// The command used to add a new network. When executed, a new network item is opened in edit mode
        /// </summary>
        public LCommand AddNetworkCommand { get; private set; }

        /// <summary>
        /// The command used to add a new sim network and open it in an editor
        /// </summary>
        public LCommand AddNewNetworkCommand { get; private set; }

        public LCommand ExportAggregatedCommand { get; private set; }

        /// <summary>
        /// This command duplicates the selected networks
        /// </summary>
        public LCommand DuplicateCommand { get; private set; }

        /// <summary>
        /// This command removes the selected networks
        /// </summary>
        public LCommand RemoveCommand { get; private set; }

        /// <summary>
        /// This command edits the first selected network
        /// </summary>
        public LCommand EditCommand { get; set; }

        public LCommand CreateTestNetworkCommand { get; private set; }

        /// <summary>
        /// Taken from the project data in the constructor; its NetworkRecord is watched for flow
        /// network changes, and Remove and Duplicate pass it to the flow network items.
        /// </summary>
        public SimNetworkFactory ComponentAndNetworkManager { get; private set; }
        /// <summary>
        /// Written through the field by OnSelectionChanged, so no change notification is raised for
        /// it.
        /// </summary>
        private bool hasSelectedItems;
        public bool HasSelectedItems
        {
            get { return hasSelectedItems; }
            set
            {
                hasSelectedItems = value;
            }
        }

        /// <summary>
        /// Set only by Filter, holding the last filter applied to the items.
        /// </summary>
        public IFilter CurrentFilter { get; private set; }

        private Regex highlightRegex;
        /// <summary>
        /// Setting it raises a property change, so bindings see the new highlight pattern.
        /// </summary>
        public Regex HighlightRegex
        {
            get { return highlightRegex; }
            set
            {
                highlightRegex = value;
                NotifyPropertyChanged(nameof(HighlightRegex));
            }
        }

        /// <summary>
        /// True, if the widget is a read-only list
        /// </summary>
        public bool IsReadOnlyList { get; }

        public IFilter<BaseNetworkListVM> SelectionFilter { get; set; }

        /// <summary>
        /// Raised at the end of OnSelectionChanged, after SelectedNetworks and the command states
        /// are updated.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Only the network-level items of the current selection, rebuilt by OnSelectionChanged;
        /// the CanExecute checks of the commands read it.
        /// </summary>
        public List<BaseNetworkListNetworkVM> SelectedNetworks { get;  private set; } = new List<BaseNetworkListNetworkVM>();

        /// <summary>
        /// Creates an editable list; the protected constructor lets a derived list pass
        /// isReadOnlyList, which disables Duplicate and Remove.
        /// </summary>
        public NetworkListVM(MainWindowVM mainWindowVM, SIMULTAN.Utils.IServicesProvider serviceProvider) : this(mainWindowVM, false, serviceProvider)
        {

        }

        protected NetworkListVM(MainWindowVM mainWindowVM, bool isReadOnlyList, SIMULTAN.Utils.IServicesProvider serviceProvider) : base("NetworkList", serviceProvider)
        {
            this.IsReadOnlyList = isReadOnlyList;
            this.SupportsReopen = true;
            Title = Lang.CM_WINDOW_TITLE_NETWORKS;

            MainWindowVM = mainWindowVM;
            ComponentAndNetworkManager = mainWindowVM.ProjectData.NetworkManager;
            mainWindowVM.ProjectData.SimNetworks.CollectionChanged += SimNetworks_CollectionChanged;
            Networks = new BulkObservableCollection<NetworkListNetworkVM>();
            SimNetworks = new BulkObservableCollection<SimNetworkListNetworkVM>();
            AllNetworks = new BulkObservableCollection<BaseNetworkListNetworkVM>();
            // Flow network items are first collected in Networks and added to AllNetworks below; this
            // flag is toggled again when the project opens or closes.
            Networks.SuppressNotification = true;

            // Existing networks are wrapped here, before the NetworkRecord handler is attached, so
            // that handler only reacts to later changes.
            InitializeChildren();
            InitSimNetworks();
            MainWindowVM.ProjectChanged += MainWindowVM_ProjectChanged;
            ComponentAndNetworkManager.NetworkRecord.CollectionChanged += NetworkRecord_CollectionChanged;

            // Sim network items come first and flow network items second; the view's Name sort
            // decides the displayed order.
            AllNetworks.AddRange(SimNetworks);
            AllNetworks.AddRange(Networks);

            // Live sorting on Name moves an item to its new place when its Name changes, such as
            // after a rename, without refreshing the whole view.
            NetworksView = CollectionViewSource.GetDefaultView(AllNetworks);
            NetworksView.SortDescriptions.Add(new SortDescription(nameof(BaseNetworkListNetworkVM.Name), ListSortDirection.Ascending));
            ((ListCollectionView)NetworksView).IsLiveSorting = true;
            ((ListCollectionView)NetworksView).LiveSortingProperties.Add(nameof(BaseNetworkListNetworkVM.Name));
            // Hides any item whose IsMatch is false; Filter refreshes the view after the items
            // have updated IsMatch.
            NetworksView.Filter = ViewFilter;


            // Both add commands are enabled only with an open project and an empty network
            // selection.
            AddNewNetworkCommand = new LCommand((x) => OnAddNewCommand(), (x) => HasProject && SelectedNetworks.Count == 0);
            AddNetworkCommand = new LCommand((x) => OnAddNetworkCommand(), (x) => HasProject && SelectedNetworks.Count == 0);
            ExportAggregatedCommand = new LCommand((x) => OnExportAggregatedCommand(), (x) => true);
            DuplicateCommand = new LCommand((x) => OnDuplicateCommand(), (x) => OnDuplicateCommand_CanExecute());
            RemoveCommand = new LCommand((x) => OnRemoveCommand(), (x) => OnRemoveCommand_CanExecute());
            CreateTestNetworkCommand = new LCommand((x) => OnCreateTestNetworkCommand(), (x) => true);
            // Edit acts only on the first selected network.
            EditCommand = new LCommand((x) => OnEditCommand(), (x) => SelectedNetworks.Count > 0);
        }

        /// <summary>
        /// Mirrors additions and removals in the project's SimNetworks collection; Replace, Move
        /// and Reset leave the list unchanged.
        /// </summary>
        private void SimNetworks_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        // Entries that are not SimNetwork are skipped; new items go through
                        // AddItem, which puts them in AllNetworks but not in SimNetworks.
                        if (item is SimNetwork n)
                            AddItem(new SimNetworkListNetworkVM(n, this));
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Reset:
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        if (item is SimNetwork nw)
                        {
                            // The item is found by reference to its network; if none exists, the
                            // removal is ignored.
                            var toRemove = AllNetworks.FirstOrDefault(t => t is SimNetworkListNetworkVM simNV && simNV.Network == nw);
                            if (toRemove != null)
                                AllNetworks.Remove(toRemove);
                        }
                    }
                    break;
                default:
                    break;
            }

            // After every change, including the ignored actions, the default view of AllNetworks
            // is read again and its Name sorting, live sorting and ViewFilter are applied.
            NetworksView = CollectionViewSource.GetDefaultView(AllNetworks);
            NetworksView.SortDescriptions.Add(new SortDescription(nameof(BaseNetworkListNetworkVM.Name), ListSortDirection.Ascending));
            ((ListCollectionView)NetworksView).IsLiveSorting = true;
            ((ListCollectionView)NetworksView).LiveSortingProperties.Add(nameof(BaseNetworkListNetworkVM.Name));
            NetworksView.Filter = ViewFilter;
        }

        /// <summary>
        /// Wraps only top-level sim networks; nested ones, which have a ParentNetwork, get no item
        /// of their own here.
        /// </summary>
        private void InitSimNetworks()
        {
            foreach (var n in MainWindowVM.ProjectData.SimNetworks)
            {
                if (n.ParentNetwork == null)
                    SimNetworks.Add(new SimNetworkListNetworkVM(n, this));
            }
        }

        /// <summary>
        /// Initializes the list of network items
        /// </summary>
        private void InitializeChildren()
        {
            // Every entry of NetworkRecord is wrapped while Networks still has its notifications
            // suppressed.
            foreach (var network in ComponentAndNetworkManager.NetworkRecord)
            {
                Networks.Add(new NetworkListNetworkVM(network, MainWindowVM, this));
            }
        }

        private void NetworkRecord_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        // Each new entry is cast to SimFlowNetwork, so an entry of another type
                        // throws InvalidCastException here.
                        var list = new NetworkListNetworkVM((SimFlowNetwork)item, MainWindowVM, this);
                        if (list != null)
                            AddItem(list);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // On Reset every flow network item is removed from the list and disposed.
                    Networks.ForEach(x => AllNetworks.Remove(x));
                    // Items are taken out of AllNetworks before Networks is cleared, since after
                    // clearing there would be nothing left to match them against.
                    Networks.ForEach(x => x.Dispose());
                    Networks.Clear();
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        var nw = item as SimFlowNetwork;
                        // Finds the first item wrapping the same SimFlowNetwork by reference; it
                        // is removed from both lists and then disposed.
                        if (AllNetworks.Where(n => n is NetworkListNetworkVM flNW && flNW.Network == nw).FirstOrDefault() is NetworkListNetworkVM remove && remove != null)
                        {
                            this.AllNetworks.Remove(remove);
                            this.Networks.Remove(remove);
                            remove.Dispose();
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs on both project open and close: every open network editor is closed, sim networks
        /// are read again, and the command states are refreshed.
        /// </summary>
        private void MainWindowVM_ProjectChanged(object sender, EventArgs e)
        {
            //close all network editors
            foreach (var nw in MainWindowVM.OpenNetworkEditors.Values.ToList())
                nw.Close();


            // Adds items for the top-level sim networks of the current project data to
            // SimNetworks; they are not added to AllNetworks here.
            InitSimNetworks();
            // With an open project Networks raises change notifications again; on close they are
            // suppressed, and every item in AllNetworks is disposed and the list emptied.
            if (HasProject)
            {
                Networks.SuppressNotification = false;
            }
            else
            {
                Networks.SuppressNotification = true;
                AllNetworks.ForEach(x => x.Dispose());
                AllNetworks.Clear();
                AllNetworks.ForEach(x => x.Dispose());
                AllNetworks.Clear();
            }
            // HasProject only reads MainWindowVM.IsProjectOpen, so its change is announced by hand
            // before the commands that depend on it are re-queried.
            NotifyPropertyChanged(nameof(HasProject));
            AddNetworkCommand.RaiseExecuteChanged();
            AddNewNetworkCommand.RaiseExecuteChanged();
            RemoveCommand.RaiseExecuteChanged();
            DuplicateCommand.RaiseExecuteChanged();
        }

        /// <summary>
        /// Every new item goes to AllNetworks, which the view shows; flow network items are also
        /// kept in Networks so that lookups, GetVM and DeselectAll can find them.
        /// </summary>
        private void AddItem(BaseNetworkListNetworkVM network)
        {
            AllNetworks.Add(network);
            if (network is NetworkListNetworkVM flowNetwork)
                Networks.Add(flowNetwork);
        }

        /// <summary>
        /// Rebuilds the selection from the item trees: each top item adds its selected items,
        /// possibly nested ones, to one shared list, and only network items are kept in
        /// SelectedNetworks. HasSelectedItems counts every selected item, so it can be true while
        /// SelectedNetworks is empty.
        /// </summary>
        public void OnSelectionChanged()
        {
            List<BaseNetworkListVM> selection = new List<BaseNetworkListVM>();
            AllNetworks.ForEach(x => x.GetSelectedItems(selection));

            SelectedNetworks.Clear();
            foreach (var item in selection)
            {
                if (item is BaseNetworkListNetworkVM nwVM)
                    this.SelectedNetworks.Add(nwVM);
            }
            this.hasSelectedItems = selection.Count > 0;

            // Items are notified only after SelectedNetworks and HasSelectedItems hold the new
            // selection.
            AllNetworks.ForEach(n => n.OnSelectionChanged());

            // Only these three commands are re-queried here.
            AddNetworkCommand.RaiseExecuteChanged();
            RemoveCommand.RaiseExecuteChanged();
            DuplicateCommand.RaiseExecuteChanged();

            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns the item path from the root down to the target. For a flow network C whose
        /// Parent is B, whose Parent is A, the data path is [A, B, C]; A's item is found in
        /// Networks, B's among A's ChildrenNetworks and C's among B's, giving three items. A root
        /// that is not in Networks, or a missing child, throws an Exception with "Invalid
        /// hierarchy".
        /// </summary>
        public List<BaseNetworkListVM> GetVMHierarchy(INetwork target)
        {
            List<INetwork> data = GetDataHierarchy(target);
            List<BaseNetworkListVM> vm = new List<BaseNetworkListVM>();

            NetworkListNetworkVM rootVM = Networks.FirstOrDefault(n => n != null && n.Network == data[0]);
            if (rootVM == null)
                throw new Exception("Invalid hierarchy");                
            vm.Add(rootVM);

            var currData = rootVM;
            for (var i  = 1; i < data.Count; i++)
            {
                if (currData.ChildrenNetworks.FirstOrDefault(x => x is NetworkListNetworkVM nw && nw.Network == data[i]) is NetworkListNetworkVM chVM)
                {
                    vm.Add(chVM);
                    currData = chVM;
                }
                else
                    throw new Exception("Invalid hierarchy");
            }
            return vm;
        }

        /// <summary>
        /// Returns the data hierarchy from root to the target network
        /// </summary>
        private List<INetwork> GetDataHierarchy(INetwork target)
        {
            // Collects the target and then its ancestors upward before reversing the list, so
            // index 0 is the root and the target is last. Flow networks follow Parent and sim
            // networks follow ParentNetwork; a target of another type yields a one-element list.
            var res = new List<INetwork>() { target };
            var nwFlow = target as SimFlowNetwork;
            while (nwFlow != null)
            {
                if (nwFlow.Parent == null)
                    break;
                SimFlowNetwork parentN = nwFlow.Parent as SimFlowNetwork;
                res.Add(parentN);
                nwFlow = parentN;
            }

            if (target is SimNetwork simNW)
            {
                while (simNW != null)
                {
                    if (simNW.ParentNetwork == null)
                        break;
                    var parentN = simNW.ParentNetwork;
                    res.Add(parentN);
                    simNW = parentN;
                }
            }

            res.Reverse();

            return res;
        }

        /// <summary>
        /// Depth-first search for the item whose flow network is the target; only flow network
        /// children are descended into, and null means the target is not in this subtree.
        /// </summary>
        private BaseNetworkListVM GetVM(INetwork target, BaseNetworkListNetworkVM root)
        {
            //is root the target
            if (root is NetworkListNetworkVM flNW && flNW.Network == target)
                return root;

            foreach (var item in root.ChildrenNetworks.Where(x => x is NetworkListNetworkVM))
            {
                var vm = GetVM(target, item);
                if (vm != null)
                    return vm;
            }
            return null;
        }

        /// <summary>
        /// Searches each flow network item tree in turn and returns the first match, or null; sim
        /// network items are not searched.
        /// </summary>
        public BaseNetworkListVM GetVM(INetwork target)
        {
            foreach (var item in Networks)
            {
                var vm = GetVM(target, (BaseNetworkListNetworkVM)item);
                if (vm != null)
                    return vm;
            }
            return null;
        }

        /// <summary>
        /// Stores the filter and highlight, lets every item evaluate its own IsMatch, then
        /// refreshes the view so that ViewFilter reads the new values.
        /// </summary>
        public void Filter(IFilter filter, Regex highlightRegex)
        {
            CurrentFilter = filter;
            HighlightRegex = highlightRegex;

            AllNetworks.ForEach(x => x.Filter(filter, highlightRegex));
            NetworksView.Refresh();
        }

        /// <summary>
        /// Anything that is not a list item is hidden.
        /// </summary>
        private bool ViewFilter(object obj)
        {
            if (obj is BaseNetworkListVM nw)
                return nw.IsMatch;
            return false;
        }

        private void OnEditCommand()
        {
            BaseNetworkListNetworkVM selection = SelectedNetworks.FirstOrDefault();
            if (selection != null)
                selection.EditCommand.Execute(null);
        }

        private void OnExportAggregatedCommand()
        {

        }

        private void OnDuplicateCommand()
        {
            Duplicate();
        }

        /// <summary>
        /// Duplicating needs a selection and an editable list.
        /// </summary>
        private bool OnDuplicateCommand_CanExecute()
        {
            return SelectedNetworks.Count > 0 && IsReadOnlyList is false;
        }

        private void OnRemoveCommand()
        {
            Remove();
        }

        /// <summary>
        /// Removal needs an editable list and a selection in which no flow or sim network has a
        /// parent; a single nested network disables the command for the whole selection.
        /// </summary>
        private bool OnRemoveCommand_CanExecute()
        {
            if (SelectedNetworks.Count > 0 && IsReadOnlyList is false)
            {
                foreach (var item in SelectedNetworks)
                {
                    if (item is NetworkListNetworkVM nw && nw.Network.Parent != null)
                        return false;

                    if (item is SimNetworkListNetworkVM simNetwork && simNetwork.Network.ParentNetwork != null)
                        return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Picks the first free name: if the base name is taken, the collision format is tried with
        /// 1, then 2 and so on, so when the base name and the variant for 1 are both in use, the
        /// new network gets the variant for 2. Adding the network to the project fires the
        /// SimNetworks change handler, which creates its list item, and then its editor opens.
        /// </summary>
        private void OnAddNewCommand()
        {
            var newName = Lang.CM_SIMNETWORK_NEW_NAME;
            int id = 1;

            while (MainWindowVM.ProjectData.SimNetworks.Any(x => x.Name == newName))
            {
                newName = string.Format(Lang.CM_SIMNETWORK_NEW_NAME_COLLISION, id);
                id++;
            }

            var n = new SimNetwork(newName);
            MainWindowVM.ProjectData.SimNetworks.Add(n);
            OpenNewSimNetworkEditor(n);
        }

        /// <summary>
        /// Focuses an editor already open for this network, found through IEditorWidgetService;
        /// otherwise creates a new editor and opens it for the network.
        /// </summary>
        public void OpenNewSimNetworkEditor(SimNetwork network)
        {
            var ws = ServiceProvider.GetService<IEditorWidgetService>();
            if (ws.Find(network) is SimNetworkEditorWidgetVM buildingView)
                buildingView.IsFocused = true;
            else
            {
                var ed = new SimNetworkEditorWidgetVM(ServiceProvider, network, MainWindowVM);
                ws.Open(network, ed);
            }
        }

        /// <summary>
        /// Uses the same free-name search as OnAddNewCommand, checked against NetworkRecord. The
        /// new item is looked up in Networks right after creation; it is found only if the
        /// NetworkRecord Add handler has already added it, and only then is it selected and put
        /// into edit mode.
        /// </summary>
        private void OnAddNetworkCommand()
        {
            var newName = Lang.CM_NETWORK_NEW_NAME;
            int id = 1;

            while (MainWindowVM.ProjectData.NetworkManager.NetworkRecord.Any(x => x.Name == newName))
            {
                newName = string.Format(Lang.CM_NETWORK_NEW_NAME_COLLISION, id);
                id++;
            }

            var newNetwork = MainWindowVM.ProjectData.NetworkManager.CreateEmptyNetwork(newName, this.MainWindowVM.CurrentUserVM.Role);

            var networkVM = Networks.FirstOrDefault(x => x.Network == newNetwork);
            if (networkVM != null)
            {
                // Clears all other selections first, so the new item is the only one selected.
                DeselectAll();
                networkVM.IsSelected = true;
                networkVM.IsEditing = true;
            }
        }

        /// <summary>
        /// Loops over a copy of SelectedNetworks, so the loop is not disturbed if removing changes
        /// the selection; flow items remove through the network manager, and sim items call their
        /// own Remove.
        /// </summary>
        internal void Remove()
        {
            foreach (var item in SelectedNetworks.ToList())
            {
                if (item is NetworkListNetworkVM nw)
                    nw.Remove(ComponentAndNetworkManager, nw.Network);
                if (item is SimNetworkListNetworkVM simNetwork)
                    simNetwork.Remove();
            }
        }
        /// <summary>
        /// Loops over a copy of the selection, like Remove; flow items duplicate through the
        /// network manager, and sim items duplicate their own network.
        /// </summary>
        internal void Duplicate()
        {
            foreach (var item in SelectedNetworks.ToList())
            {
                if (item is NetworkListNetworkVM nw)
                    nw.Duplicate(ComponentAndNetworkManager, nw.Network);
                if (item is SimNetworkListNetworkVM simNetwork)
                    simNetwork.Duplicate(simNetwork.Network);
            }
        }

        /// <summary>
        /// Clears IsSelected on every flow network item and, recursively, on all its children; sim
        /// network items are not visited.
        /// </summary>
        public void DeselectAll()
        {
            foreach (var item in Networks)
            {
                if (item.ChildrenNetworks != null)
                    DeselectChildren(item);
                item.IsSelected = false;
            }
        }

        /// <summary>
        /// Goes depth first, so children are cleared before their parent.
        /// </summary>
        internal void DeselectChildren(BaseNetworkListNetworkVM network)
        {
            foreach (var item in network.ChildrenNetworks)
            {
                if (item.ChildrenNetworks != null)
                    DeselectChildren(item);
                item.IsSelected = false;
            }
        }

        /// <summary>
        /// Builds a large generated network and adds it to the project, whose SimNetworks change
        /// handler then creates its list item. For each collected output port, the first collected
        /// input port on a different element within the same parent network is chosen, and a
        /// connector between the two is added to the top network.
        /// </summary>
        private void OnCreateTestNetworkCommand()
        {
            var nw = new SimNetwork("TestNetwork");

            PopulateNetwork(nw, 0, out var inports, out var outports);

            foreach (var inport in outports)
            {
                var inport2Outport = inports.FirstOrDefault(t => t.ParentNetworkElement != inport.ParentNetworkElement && t.ParentNetworkElement.ParentNetwork == inport.ParentNetworkElement.ParentNetwork);
                var newConnector = new SimNetworkConnector(inport, inport2Outport);
                nw.ContainedConnectors.Add(newConnector);

            }

            MainWindowVM.ProjectData.SimNetworks.Add(nw);
        }

        /// <summary>
        /// Fills a network recursively. level is raised on entry, so the top call with 0 works at
        /// level 1, and at level 3 or above nothing is added and both lists stay empty. At levels 1
        /// and 2 the network gets 100 blocks, each with 10 input and 10 output ports, plus 2
        /// subnetworks with the same port counts, which are then filled one level deeper. Starting
        /// from 0 this gives 102 elements at the top, 102 in each of the 2 subnetworks, and 4 empty
        /// subnetworks below them.
        /// </summary>
        private void PopulateNetwork(SimNetwork network, int level, out List<SimNetworkPort> inports, out List<SimNetworkPort> outports)
        {
            level++;
            var maxLevel = 2;
            var maxBlocks = 100;
            var portsPerBlock = 10;
            var outPortsPerBlock = 10;
            var subNetworkCount = 2;
            inports = new List<SimNetworkPort>();
            outports = new List<SimNetworkPort>();
            if (level > maxLevel)
                return;

            for (int i = 0; i < maxBlocks; i++)
            {
                // Blocks are placed along a diagonal at (i, i).
                var newBlock = new SimNetworkBlock($"Block " + i.ToString(), new SimPoint(i, i));

                for (int j = 0; j < portsPerBlock; j++)
                {
                    newBlock.Ports.Add(new SimNetworkPort(PortType.Input, "", default(SimPoint)));
                }
                for (int j = 0; j < outPortsPerBlock; j++)
                {
                    newBlock.Ports.Add(new SimNetworkPort(PortType.Output, "", default(SimPoint)));
                }
                network.ContainedElements.Add(newBlock);
            }

            for (int k = 0; k < subNetworkCount; k++)
            {

                var newNetwork = new SimNetwork($"Subnetwork {k}");
                network.ContainedElements.Add(newNetwork);
                for (int j = 0; j < portsPerBlock; j++)
                {
                    newNetwork.Ports.Add(new SimNetworkPort(PortType.Input, "", default(SimPoint)));
                }
                for (int j = 0; j < outPortsPerBlock; j++)
                {
                    newNetwork.Ports.Add(new SimNetworkPort(PortType.Output, "", default(SimPoint)));
                }

                // Ports reported by the deeper call are appended to this call's lists.
                PopulateNetwork(newNetwork, level, out var newInports, out var newOutports);
                inports.AddRange(newInports);
                outports.AddRange(newOutports);
            }

            return;

        }
    }
}
