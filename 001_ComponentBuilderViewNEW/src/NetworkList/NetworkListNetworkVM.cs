/*
 * Wraps one SimFlowNetwork as an entry of the network list tree and keeps that entry in step with
 * the model. The constructor recursively builds a child entry for each contained network. It
 * subscribes to changes on the network, its nested nodes, their component instances and its child
 * networks, and it sets up a live, name-sorted view over the children. Almost all of these events
 * lead to Update, which rebuilds NetworkGeometryState based on whether the geometry resource file
 * exists, and then re-queries the geometry commands. Edit, duplicate, delete and geometry actions
 * are exposed as commands, and Dispose detaches the network's property and child-collection
 * handlers and disposes the child entries in turn.
 */
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.FlowNetworks;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.TypeEditors;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.NetworkList
{
    public class NetworkListNetworkVM : BaseNetworkListNetworkVM
    {
        /// <summary>
        /// Passed on to every child entry and used to reach the project data, the asset manager,
        /// the project explorer and the services.
        /// </summary>
        private MainWindowVM mainWindowVM;
        /// <summary>
        /// Child entries are matched against this reference when a contained network is removed.
        /// </summary>
        public SIMULTAN.Data.FlowNetworks.SimFlowNetwork Network;

        public NetworkListNetworkVM(SIMULTAN.Data.FlowNetworks.SimFlowNetwork network, MainWindowVM mainWindowVM,
            NetworkListVM networkListVM) : base(networkListVM)
        {
            this.Network = network;
            this.mainWindowVM = mainWindowVM;

            // Kept so that OnEditCommand can hand it to the editor window as CompManager.
            ComponentAndNetworkManager = mainWindowVM.ProjectData.NetworkManager;
            // This must run before the subscription and view setup below, because they read
            // ChildrenNetworks, which stays null until InitChildren assigns it.
            InitChildren(network);

            // A null resource counts as a missing file. Update repeats this same lookup to rebuild
            // the state.
            var res = mainWindowVM.ProjectData.AssetManager.GetResource(Network.IndexOfGeometricRepFile);

            var fileExists = res != null && res.Exists;
            this.NetworkGeometryState = new NetworkGeometryState(Network, fileExists);
            // Only the nodes that exist now are subscribed here. Instances that are assigned to
            // nodes later get their handler when Network_PropertyChanged re-subscribes them.
            foreach (SIMULTAN.Data.FlowNetworks.SimFlowNetworkNode node in Network.GetNestedNodes())
            {
                node.PropertyChanged += NetworkNode_PropertyChanged;
                SIMULTAN.Data.Components.SimComponentInstance node_instance = node.Content;
                if (node_instance != null) node_instance.PropertyChanged += Fn_instance_PropertyChanged;
            }
            foreach (var childnetwork in Network.ContainedFlowNetworks)
            {
                childnetwork.Value.PropertyChanged += Value_PropertyChanged;
            }
            // Elements added later get AddedElement_PropertyChanged, and deleted elements lose it,
            // so changes to those elements also reach Update.
            Network.ElementAdded += Network_ElementAdded;
            Network.ElementDeleted += Network_ElementDeleted;
            Network.PropertyChanged += Network_PropertyChanged;

            // This is subscribed after InitChildren has filled the collection, so building the
            // initial children does not call Update. Each later add, remove or clear of a child
            // entry does call it.
            ChildrenNetworks.CollectionChanged += ChildrenNetworks_CollectionChanged;
            Network.ContainedFlowNetworks.CollectionChanged += ContainedFlowNetworks_CollectionChanged;
            // Live sorting on Name re-sorts the children when a child network is renamed, because
            // each child raises Name through propertyTranslation. The casts rely on WPF returning
            // a ListCollectionView as the default view of an IList source.
            this.ChildNetworksView = CollectionViewSource.GetDefaultView(this.ChildrenNetworks);
            this.ChildNetworksView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            ((ListCollectionView)this.ChildNetworksView).IsLiveSorting = true;
            ((ListCollectionView)this.ChildNetworksView).LiveSortingProperties.Add("Name");

            // Duplicate and Delete act on the whole selection of NetworkListVM, not only on this
            // entry, and both are disabled in a read-only list. The geometry commands read
            // NetworkGeometryState, which is why Update raises their CanExecute change.
            this.EditCommand = new LCommand((x) => this.OnEditCommand());
            this.DuplicateCommand = new LCommand((x) => this.OnDuplicateCommand(),
                (x) => this.NetworkListVM.SelectedNetworks.Count > 0 && !this.NetworkListVM.IsReadOnlyList);
            this.RemoveGeomRepCommand = new LCommand((x) => this.OnRemoveGeomRepCommand(),
                (x) => this.NetworkGeometryState.HasSetParentInGeometry && !this.NetworkListVM.IsReadOnlyList);
            this.SelectGeometryFileCommand = new LCommand((x) => this.OnSelectGeometryFileCommand(),
                (x) => this.NetworkGeometryState.HasGeometricRep);
            this.DeleteCommand = new LCommand((x) => this.OnRemoveCommand(),
                (x) => this.OnRemoveCommand_CanExecute());
            this.OpenNetworkGeometryCommand = new LCommand((x) => this.OnOpenNetworkGeometryCommand(),
                (x) => this.NetworkGeometryState.HasGeometricRep);
        }

        private void ChildrenNetworks_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.Update();
        }

        private void NetworkNode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Update();
        }

        private void Value_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Update();
        }

        /// <summary>
        /// Add builds child entries and Remove disposes them; Replace and Move leave
        /// ChildrenNetworks unchanged, and Reset clears it without disposing the entries.
        /// </summary>
        private void ContainedFlowNetworks_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var itemAdded in e.NewItems)
                        {
                            // Items of ContainedFlowNetworks arrive as KeyValuePair<long,
                            // SimFlowNetwork>. The new entry's constructor subscribes its own
                            // subtree, and adding it to ChildrenNetworks then triggers Update.
                            var newItem = (KeyValuePair<long, SimFlowNetwork>)itemAdded;
                            var childNetworkListElement = new NetworkListNetworkVM(newItem.Value, this.mainWindowVM,
                                this.NetworkListVM);
                            ChildrenNetworks.Add(childNetworkListElement);
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var itemRemoved in e.OldItems)
                        {
                            var oldItem = (KeyValuePair<long, SimFlowNetwork>)itemRemoved;
                            // Only NetworkListNetworkVM entries whose Network is the same
                            // reference are matched. If no entry matches, the removal is ignored.
                            var childNetworkListElement = ChildrenNetworks.FirstOrDefault(x => x is NetworkListNetworkVM child && child.Network == oldItem.Value);
                            if (childNetworkListElement != null)
                            {
                                ChildrenNetworks.Remove(childNetworkListElement);
                                // The entry is removed before it is disposed so that the view
                                // stops showing it. Dispose then detaches its handlers and
                                // disposes its own children.
                                childNetworkListElement.Dispose();
                            }
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Reset:
                    ChildrenNetworks.Clear();
                    break;
                default:
                    break;
            }
        }

        private void Network_ElementDeleted(object sender, SimFlowNetworkElement deletedElement)
        {
            deletedElement.PropertyChanged -= AddedElement_PropertyChanged;
        }

        private void Network_ElementAdded(object sender, SimFlowNetworkElement addedElement)
        {
            addedElement.PropertyChanged += AddedElement_PropertyChanged;
        }

        private void AddedElement_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Update();
        }

        private void Fn_instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Update();
        }


        /// <summary>
        /// Maps model property names to the names this entry raises. Only Name is mapped, so a
        /// rename of the network refreshes this entry's Name and drives the parent's live sort.
        /// </summary>
        private static readonly Dictionary<string, string> propertyTranslation
            = new Dictionary<string, string>()
            {
                { nameof(SimFlowNetwork.Name), nameof(SimFlowNetwork.Name) }
            };

        private void Network_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (propertyTranslation.TryGetValue(e.PropertyName, out var translation))
            {
                this.NotifyPropertyChanged(translation);
            }

            // This runs only while the network reports a consistent state. Removing each handler
            // before adding it again leaves every node instance with a single subscription, so
            // instances set on nodes after they were added start to trigger Update without getting
            // a second handler.
            if (this.Network.IsInConsistentState)
            {
                // Update to identify new element 
                // (usually Component is set after the element is already added to the collection)
                Network.PropertyChanged -= Network_PropertyChanged; ;
                Network.PropertyChanged += Network_PropertyChanged; ;
                foreach (SIMULTAN.Data.FlowNetworks.SimFlowNetworkNode node in Network.GetNestedNodes())
                {
                    SIMULTAN.Data.Components.SimComponentInstance node_instance = node.Content;

                    if (node_instance != null)
                    {
                        node_instance.PropertyChanged -= Fn_instance_PropertyChanged;
                        node_instance.PropertyChanged += Fn_instance_PropertyChanged;
                    }
                }
                this.Update();
            }
        }

        /// <summary>
        /// Always builds a new state object. The explicit notification at the end refreshes
        /// bindings even if the setter's inequality check suppressed its own notification.
        /// </summary>
        private void Update()
        {
            var res = mainWindowVM.ProjectData.AssetManager.GetResource(Network.IndexOfGeometricRepFile);

            var fileExists = res != null && res.Exists;
            this.NetworkGeometryState = new NetworkGeometryState(Network, fileExists);

            this.SelectGeometryFileCommand.RaiseExecuteChanged();
            this.RemoveGeomRepCommand.RaiseExecuteChanged();
            this.OpenNetworkGeometryCommand.RaiseExecuteChanged();

            this.NotifyPropertyChanged(nameof(NetworkGeometryState));
        }

        /// <summary>
        /// Contained networks whose Value is null are skipped. The children are collected in a
        /// local collection and assigned once, so the ChildrenNetworks setter raises only one
        /// notification. The recursion depth follows the nesting of the networks.
        /// </summary>
        private void InitChildren(SIMULTAN.Data.FlowNetworks.SimFlowNetwork network)
        {
            ObservableCollection<BaseNetworkListNetworkVM> children
                = new ObservableCollection<BaseNetworkListNetworkVM>();

            foreach (var childnetwork in network.ContainedFlowNetworks)
            {
                if (childnetwork.Value != null)
                {
                    var childNetworkListElement = new NetworkListNetworkVM(childnetwork.Value, this.mainWindowVM,
                        NetworkListVM);
                    children.Add(childNetworkListElement);
                }
            }

            this.ChildrenNetworks = children;
        }


        private ObservableCollection<BaseNetworkListNetworkVM> children;
        private NetworkGeometryState networkGeometryState;

        /// <inheritdoc />
        public override string Name
        {
            get { return this.Network.Name; }
            set
            {
                Network.Name = value;
            }
        }

        /// <inheritdoc />
        public override ObservableCollection<BaseNetworkListNetworkVM> ChildrenNetworks
        {
            get { return children; }
            // Replacing the collection does not move the CollectionChanged subscription or
            // ChildNetworksView. Both stay attached to the collection assigned during
            // construction.
            set { this.children = value; this.NotifyPropertyChanged(nameof(ChildrenNetworks)); }
        }

        public SIMULTAN.Data.FlowNetworks.SimNetworkFactory ComponentAndNetworkManager { get; private set; }

        /// <summary>
        /// Children exposes this sorted view, and UnfilteredChildren exposes the raw
        /// ChildrenNetworks collection.
        /// </summary>
        public ICollectionView ChildNetworksView { get; protected set; }

        /// <inheritdoc />
        public override System.Collections.IEnumerable Children { get { return this.ChildNetworksView; } }

        /// <inheritdoc />
        public override System.Collections.IEnumerable UnfilteredChildren { get { return this.ChildrenNetworks; } }

        /// <summary>
        /// Gets or sets a description for the geometric representation of elements in this network
        /// </summary>
        public NetworkGeometryState NetworkGeometryState
        {
            get { return networkGeometryState; }
            set
            {
                if (this.networkGeometryState != value)
                {
                    networkGeometryState = value;
                    this.NotifyPropertyChanged(nameof(NetworkGeometryState));
                }
            }
        }

        public override LCommand EditCommand { get; set; }
        public override LCommand DuplicateCommand { get; set; }
        public LCommand RemoveGeomRepCommand { get; private set; }
        public LCommand SelectGeometryFileCommand { get; private set; }

        public override LCommand DeleteCommand { get; set; }

        public LCommand ExportAggregatedCommand { get; private set; }

        public LCommand OpenNetworkGeometryCommand { get; set; }
        /// <summary>
        /// Works depth-first and adds descendants before the entry itself. For example, a selected
        /// parent with a selected child yields [child, parent]. It appends to the list passed in
        /// and returns that same list.
        /// </summary>
        public override List<BaseNetworkListVM> GetSelectedItems(List<BaseNetworkListVM> resultList)
        {
            this.ChildrenNetworks.ToList().ForEach(x => x.GetSelectedItems(resultList));
            if (this.IsSelected) resultList.Add(this);
            return resultList;
        }

        private void OnEditCommand()
        {
            SIMULTAN.Data.FlowNetworks.SimFlowNetwork networkToBeEdited = this.Network;

            // OpenNetworkEditors is keyed by network and allows one editor per network. If an
            // editor is already open, nothing happens and that window is not focused.
            if (MainWindowVM.OpenNetworkEditors.ContainsKey(networkToBeEdited))
                return;

            NetworkEditor.FlowNetworkGraphWindow networkEditor = new NetworkEditor.FlowNetworkGraphWindow(mainWindowVM.ComponentListVM,
                mainWindowVM.NetworkListVM, this.NetworkListVM.ServiceProvider);
            // The editor is registered before Network and CompManager are set and before the
            // window is shown.
            MainWindowVM.OpenNetworkEditors.Add(networkToBeEdited, networkEditor);
            networkEditor.Network = networkToBeEdited;
            networkEditor.CompManager = ComponentAndNetworkManager;

            networkEditor.Show();
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed guard keeps a repeated call from detaching and disposing again.
            // base.Dispose runs in every case.
            if (!IsDisposed)
            {
                this.Network.PropertyChanged -= Network_PropertyChanged;
                this.Network.ContainedFlowNetworks.CollectionChanged -= ContainedFlowNetworks_CollectionChanged;
                ChildrenNetworks.ForEach(x => x.Dispose());
                ChildrenNetworks.Clear();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Removes the list's current selection, not just this entry.
        /// </summary>
        private void OnRemoveCommand()
        {
            this.NetworkListVM.Remove();
        }

        private bool OnRemoveCommand_CanExecute()
        {
            // Returns true only when the selection is non-empty, the list is editable, and no
            // selected network is nested. For example, two top-level networks give true, but one
            // network with a non-null Parent gives false. Selected items of other types do not
            // block the result.
            if (this.NetworkListVM.SelectedNetworks.Count > 0 && !this.NetworkListVM.IsReadOnlyList)
            {
                foreach (var item in this.NetworkListVM.SelectedNetworks)
                {
                    //check if the network ist attached 
                    if (item is NetworkListNetworkVM networkItem)
                    {
                        if (networkItem.Network.Parent != null)
                        {
                            return false;
                        }
                    }
                    if (item is SimNetworkListNetworkVM simnetworkItem)
                    {
                        if (simnetworkItem.Network.ParentNetwork != null)
                        {
                            return false;
                        }
                    }

                }
                return true;
            }
            return false;
        }

        private void OnDuplicateCommand()
        {
            this.NetworkListVM.Duplicate();

        }

        /// <summary>
        /// Enabled only while HasSetParentInGeometry is true. It clears the geometric reference of
        /// every nested node and removes the geometry placements of each node's instance.
        /// </summary>
        private void OnRemoveGeomRepCommand()
        {
            foreach (var node in this.Network.GetNestedNodes())
            {
                node.RepresentationReference = SIMULTAN.Data.GeometricReference.Empty;
                if (node.Content != null)
                {
                    for (int i = 0; i < node.Content.Placements.Count; i++)
                    {
                        if (node.Content.Placements[i] is SIMULTAN.Data.Components.SimInstancePlacementGeometry)
                        {
                            node.Content.Placements.RemoveAt(i);
                            // Stepping back re-checks the slot that the next placement shifted
                            // into. For example, [geo, geo, other] becomes [other]: i=0 removes, i
                            // returns to 0 and removes again, and then "other" is kept.
                            i--;
                        }
                    }
                }
            }
            // An index of -1 detaches the geometry file from the network.
            this.Network.IndexOfGeometricRepFile = -1;
        }

        private void OnSelectGeometryFileCommand()
        {
            //find full resource
            var res = GetResourceEntry(Network.IndexOfGeometricRepFile);
            if (res == null)
                return;

            // The parent tree is selected before the resource itself.
            if (res.Parent != null)
                this.mainWindowVM.ProjectExplorerVM.SelectTree(res.Parent, true);
            this.mainWindowVM.ProjectExplorerVM.SelectResource(res, true);
        }

        private SIMULTAN.Data.Assets.ResourceEntry GetResourceEntry(int fileIndex)
        {
            // First searches the explorer's flat resource list. If nothing matches, it searches
            // the sub-folders of the single root folder depth-first. When there are zero roots or
            // several roots, it returns null.
            var selectedRes = this.mainWindowVM.ProjectExplorerVM.Resources.Where(r => r.Resource.Key == fileIndex)
                .Select(x => x.Resource).FirstOrDefault();
            if (selectedRes != null)
                return selectedRes;
            else
            {
                if (this.mainWindowVM.ProjectExplorerVM.Folders.Count == 0)
                    return null;
                else if (this.mainWindowVM.ProjectExplorerVM.Folders.Count == 1)
                {
                    foreach (var projectTree in this.mainWindowVM.ProjectExplorerVM.Folders.FirstOrDefault().Folders)
                    {
                        var found = GetResourceEntry(projectTree, fileIndex);
                        if (found != null)
                            return found;
                    }
                    return null;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Checks this folder's resources first and then each sub-folder in order, depth-first,
        /// returning the first entry whose Key equals fileIndex.
        /// </summary>
        private SIMULTAN.Data.Assets.ResourceEntry GetResourceEntry(ProjectExplorer.ProjectTreeVM.BaseProjectTreeVM folder, int fileIndex)
        {
            var selectedRes = folder.Resources.FirstOrDefault(x => x.Key == fileIndex);
            if (selectedRes != null)
                return selectedRes;
            else
            {
                foreach (ProjectExplorer.ProjectTreeVM.BaseProjectTreeVM subfolder in folder.Folders)
                {
                    var found = GetResourceEntry(subfolder, fileIndex);
                    if (found != null)
                        return found;
                }
                return null;
            }
        }

        private void OnOpenNetworkGeometryCommand()
        {
            // When no resource is found, nothing opens. Any exception thrown while resolving the
            // service or opening the viewer is shown as a message that includes the exception
            // text.
            var res = GetResourceEntry(Network.IndexOfGeometricRepFile);
            try
            {
                var service = this.mainWindowVM.ServiceProvider.GetService<SIMULTAN.UI.Services.IGeometryViewerService>();
                // The result is null when the entry found is not a file entry.
                var geometryFileEntry = res as SIMULTAN.Data.Assets.ResourceFileEntry;
                if (res != null)
                {
                    var geometryViewerInstance = service.Open(geometryFileEntry, SIMULTAN.UI.Services.OpenMode.Default,
                        this.mainWindowVM.ComponentListVM.MainWindowVM.ProjectData);
                    geometryViewerInstance?.Focus();
                }
            }
            catch (Exception ex)
            {
                this.mainWindowVM.ServiceProvider.GetService<SIMULTAN.UI.Services.IMessageService>().ShowMessage(String.Format(
                        SIMULTAN.Lang.CM_COMPONENT_GEOMETRYSELECTFAILED,
                        ex.Message), SIMULTAN.Lang.CM_COMPONENT_GEOMETRYSELECTFAILED_TITLE);
            }
        }

        /// <summary>
        /// Removes the network from the factory's record directly. The commands in this class go
        /// through NetworkListVM instead.
        /// </summary>
        public void Remove(SimNetworkFactory compFactory, SimFlowNetwork selectedNetwork)
        {
            compFactory.NetworkRecord.Remove(selectedNetwork);
        }

        public void Duplicate(SimNetworkFactory compFactory, SimFlowNetwork selectedNetwork)
        {
            // Copying is delegated to NetworkFactoryManagement.CopyNetwork with the given factory.
            SIMULTAN.Data.Components.NetworkFactoryManagement.CopyNetwork(compFactory, selectedNetwork);
        }
    }
}
