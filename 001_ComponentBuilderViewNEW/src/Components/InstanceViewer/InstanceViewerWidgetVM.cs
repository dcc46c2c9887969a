/*
 * Shows the instances of one SimComponent, sorted into groups by where each instance is placed: a
 * geometry resource file, a simulation network, a flow network, or a shared bucket for instances
 * whose geometry or network cannot be found. The constructor subscribes to the component's
 * Instances collection. Added or removed instances then update the groups one at a time through
 * AddItem and RemoveItem, while deleting through the command or deleting a resource file rebuilds
 * every group through PopulateGroups. Groups reach the view through a collection view that sorts
 * them by name and uses the filter and regex stored by Filter. A selection change gathers the
 * selected instances, moves parameter change handlers onto them, rebuilds the property editor
 * groups and refreshes the open command, which can open a geometry viewer, a simulation network
 * editor or a flow network window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Data;
using SIMULTAN;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.FlowNetworks;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using ComponentBuilder.ViewNEW.MainWindowContent;
using ComponentBuilder.ViewNEW.NetworkEditor;
using ComponentBuilder.ViewNEW.SimNetworkEditor;
using SIMULTAN.Data.Geometry;

namespace ComponentBuilder.ViewNEW.Components.InstanceViewer
{
    /// <summary>
    /// Dock widget view model for the instance list of a single component; Title is taken from the
    /// component name at construction and is not updated afterwards.
    /// </summary>
    public class InstanceViewerWidgetVM : BaseDockWidgetVM
    {
        /// <summary>
        /// Supplies the asset manager that resolves geometry files and the users manager whose
        /// current user gates deletion.
        /// </summary>
        public ExtendedProjectData ProjectData { get; }

        /// <summary>
        /// Read live from Component on each access, so it reflects renames as long as a binding
        /// asks for it again.
        /// </summary>
        public string ComponentName => Component.Name;
        /// <summary>
        /// Groups are created lazily by AddItem: one per geometry file, simulation network or flow
        /// network, plus at most one NoGeometry and one NoNetwork group. One instance can appear in
        /// several groups, for example a network block with a geometry placement.
        /// </summary>
        public ObservableCollection<InstanceViewerGroupVM> Groups { get; set; }
        /// <summary>
        /// Default collection view over Groups, sorted ascending by GroupName and filtered through
        /// ViewFilter.
        /// </summary>
        public ICollectionView GroupsView { get; private set; }
        public SimComponent Component { get; set; }
        /// <summary>
        /// Stays null until Filter is first called; ViewFilter passes it unchanged to each group.
        /// </summary>
        public IFilter CurrentFilter { get; private set; }
        public LCommand DeleteCommand { get; private set; }
        public LCommand OpenGeometryOrNetwork {  get; private set; }

        /// <summary>
        /// Source of ProjectData, the component and network list view models and the project
        /// explorer used when opening editors and resolving networks.
        /// </summary>
        private MainWindowVM mainWindowVM;

        private bool hasSelectedItems;
        public bool HasSelectedItems { get => hasSelectedItems; set => hasSelectedItems = value; }

        /// <summary>
        /// Holds only the InstanceViewerInstanceVM items of the latest selection; handlers on their
        /// components' parameters stay attached until the next OnSelectionChanged replaces this
        /// list.
        /// </summary>
        public List<InstanceViewerInstanceVM> SelectedGeometryInstances { get; private set; } = new List<InstanceViewerInstanceVM>();

        private Regex highlightRegex;
        /// <summary>
        /// Raises a change notification so bound views can refresh their highlighting without a
        /// filter refresh.
        /// </summary>
        public Regex HighlightRegex
        {
            get => this.highlightRegex;
            set
            {
                this.highlightRegex = value;
                NotifyPropertyChanged(nameof(HighlightRegex));
            }
        }

        /// <summary>
        /// The groups are filled before the collection view is created, and the view filter is
        /// assigned last, after the commands exist.
        /// </summary>
        public InstanceViewerWidgetVM(SimComponent component, MainWindowVM mainWindowVM, ExtendedProjectData projectData, IServicesProvider servicesProvider) : base("InstanceViewerWidgetVM", servicesProvider)
        {
            this.mainWindowVM = mainWindowVM;
            ProjectData = projectData;
            Title = component.Name;
            this.Component = component;
            // This subscription keeps Groups in step with later instance additions and removals.
            this.Component.Instances.CollectionChanged += GeometryInstances_CollectionChanged;

            //Set up groups
            this.Groups = new ObservableCollection<InstanceViewerGroupVM>();
            // Builds one entry per existing instance through AddItem before the view exists.
            this.PopulateGroups();

            //Populate Collection View

            this.GroupsView = System.Windows.Data.CollectionViewSource.GetDefaultView(this.Groups) as System.Windows.Data.ListCollectionView;
            // Sorting by group name keeps the display order stable whatever order AddItem creates
            // the groups in.
            this.GroupsView.SortDescriptions.Add(new SortDescription(nameof(InstanceViewerGroupVM.GroupName), ListSortDirection.Ascending));

            DeleteCommand = new LCommand(x => OnDeleteCommand(), x => OnDeleteCommand_CanExecute());
            OpenGeometryOrNetwork = new LCommand(x => OnOpenGeometryOrNetwork(), x => OnOpenGeometryOrNetwork_CanExecute());

            // Assigning Filter makes the view apply ViewFilter right away; at this point
            // CurrentFilter and HighlightRegex are still null.
            this.GroupsView.Filter = this.ViewFilter;
        }

        /// <summary>
        /// Add creates entries for the new instances, and Remove takes them out of their groups and
        /// then drops any group left empty; every other action type throws.
        /// </summary>
        private void GeometryInstances_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (SimComponentInstance newGeomRelation in e.NewItems)
                    {
                        // Null items in the event lists are skipped so AddItem never receives
                        // null.
                        if (newGeomRelation != null)
                        {
                            this.AddItem(newGeomRelation);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (SimComponentInstance remGeomRelation in e.OldItems)
                    {
                        if (remGeomRelation != null)
                        {
                            this.RemoveItem(remGeomRelation);
                            // Walks backwards so removing a group does not shift indices still to
                            // be visited; with three groups where only index 1 is empty, index 2
                            // is checked first and index 1 is then removed safely.
                            for (int i = Groups.Count - 1; i > -1; i--)
                            {
                                if (Groups[i].Fields.Count < 1)
                                    Groups.Remove(Groups[i]);
                            }
                        }
                    }
                    break;
                default:
                    // Reset, Replace and Move all end here, so callers of Instances must only add
                    // and remove items.
                    throw new NotImplementedException("Action not handled by this control");
            }
            // An instance count change can change what is selected and openable, so CanExecute and
            // the bound SimInstanceState are re-evaluated.
            OpenGeometryOrNetwork.RaiseExecuteChanged();
            NotifyPropertyChanged(nameof(SimInstanceState));
        }
        /// <summary>
        /// Subscribed in AddItem on each resource file that holds an instance; rebuilding lets
        /// AddItem move those instances into the NoGeometry group once the file no longer exists.
        /// </summary>
        private void Resource_Deleted(object sender, EventArgs e)
        {
            this.PopulateGroups();
        }

        /// <summary>
        /// For each selected instance the geometry, simulation network and flow network placements
        /// are checked independently, so one instance with several kinds of placement can open
        /// several editors.
        /// </summary>
        private void OnOpenGeometryOrNetwork()
        {
            foreach (InstanceViewerInstanceVM instanceVM in SelectedGeometryInstances)
            {
                AssetManager assetManager = ProjectData.AssetManager;
                IGeometryViewerService geometryViewerService = ServiceProvider.GetService<IGeometryViewerService>();


                // Only the first geometry placement of the instance is used.
                SimInstancePlacementGeometry geometryPlacement = instanceVM.GeometricRelation.Placements.OfType<SimInstancePlacementGeometry>().FirstOrDefault();
                if (geometryPlacement != null)
                {
                    // The as-cast yields null when the resource is missing or is not a file entry,
                    // and then no geometry viewer is opened.
                    ResourceFileEntry instanceFileImage = assetManager.GetResource(geometryPlacement.FileId) as ResourceFileEntry;

                    if (instanceFileImage != null)
                    {
                        // Focus is skipped when Open returns no container, but the placed geometry
                        // is still selected by its file id and geometry id pair.
                        var geomContainer = geometryViewerService.Open(instanceFileImage, OpenMode.SingleInstance, mainWindowVM.ProjectData);
                        if (geomContainer != null) geomContainer.Focus();
                        geometryViewerService.Select(new List<(int fileId, ulong geomId)>() { (geometryPlacement.FileId, geometryPlacement.GeometryId) }, true);
                    }
                }

                //Network
                SimNetwork parentNetwork = null;
                SimInstancePlacementSimNetwork simNetWorkRelation = instanceVM.GeometricRelation.Placements.OfType<SimInstancePlacementSimNetwork>().FirstOrDefault();
                if (simNetWorkRelation != null)
                {
                    // A port is resolved through the block that owns it, while a block gives its
                    // network directly; any other element type leaves parentNetwork null and opens
                    // nothing.
                    if (simNetWorkRelation.NetworkElement is SimNetworkPort port)
                    {
                        parentNetwork = port.ParentNetworkElement.ParentNetwork;
                    }
                    else if (simNetWorkRelation.NetworkElement is SimNetworkBlock block)
                    {
                        parentNetwork = block.ParentNetwork;
                    }
                    if (parentNetwork != null)
                    {
                        IEditorWidgetService widgetService = ServiceProvider.GetService<IEditorWidgetService>();
                        // Reuses the editor the widget service already holds for this network;
                        // otherwise a new editor is created and registered under the network so
                        // later calls find it.
                        if (!(widgetService.Find(parentNetwork) is SimNetworkEditorWidgetVM editor))
                        {
                            editor = new SimNetworkEditorWidgetVM(ServiceProvider, parentNetwork, mainWindowVM);
                            widgetService.Open(parentNetwork, editor);
                        }
                        else
                        {
                            editor.IsFocused = true;
                        }
                    }
                }
                //Network
                SimFlowNetwork network = null;
                SimInstancePlacementNetwork networkRelation = instanceVM.GeometricRelation.Placements.OfType<SimInstancePlacementNetwork>().FirstOrDefault();
                if (networkRelation != null && networkRelation.NetworkElement != null)
                {
                    if (networkRelation.NetworkElement is SimFlowNetworkEdge netEdge)
                    {
                        // The flow network is found by searching the nested edges of every
                        // recorded network; the first network that contains the edge wins.
                        network = mainWindowVM.ProjectData.NetworkManager.NetworkRecord.FirstOrDefault(nw => nw.GetNestedEdges().Contains(netEdge));
                    }
                    else if (networkRelation.NetworkElement is SimFlowNetworkNode netNode)
                    {
                        network = mainWindowVM.ProjectData.NetworkManager.NetworkRecord.FirstOrDefault(nw => nw.GetNestedNodes().Contains(netNode));
                    }
                }
                if (network != null)
                {
                    // The static OpenNetworkEditors dictionary allows only one window per flow
                    // network; a new window is registered before Show so the same network is not
                    // opened twice.
                    if (!MainWindowVM.OpenNetworkEditors.ContainsKey(network))
                    {
                        FlowNetworkGraphWindow window = new FlowNetworkGraphWindow(mainWindowVM.ComponentListVM, mainWindowVM.NetworkListVM, this.ServiceProvider);
                        MainWindowVM.OpenNetworkEditors.Add(network, window);
                        window.Network = network;
                        window.CompManager = mainWindowVM.ProjectData.NetworkManager;
                        window.Show();
                    }
                    else
                    {
                        // The key is known to be present here, so this lookup always finds the
                        // existing window.
                        var key = MainWindowVM.OpenNetworkEditors.FirstOrDefault(editor => editor.Key == network);
                        key.Value.Focus();
                        key.Value.BringIntoView();
                    }
                }
            }
        }
        /// <summary>
        /// Allows at most one selected instance. An empty selection returns true and running the
        /// command then does nothing, while an instance with no group or in the NoGeometry or
        /// NoNetwork group is refused; with two selected it returns false at once.
        /// </summary>
        private bool OnOpenGeometryOrNetwork_CanExecute()
        {
            if (SelectedGeometryInstances.Count > 1) return false;
            var currentInstance = SelectedGeometryInstances.FirstOrDefault();
            if (currentInstance != null)
            {
                if (currentInstance.Group != null)
                {
                    if (currentInstance.Group.Type == InstanceViewerGroupVM.GroupType.NoGeometry || currentInstance.Group.Type == InstanceViewerGroupVM.GroupType.NoNetwork) return false;
                }
                else return false;
            }
            return true;
        }
        /// <summary>
        /// For each selected instance, network node and edge instances are first removed from their
        /// own component. Geometry placements are then disassociated, and the instance is removed
        /// from this component. Each removal also fires GeometryInstances_CollectionChanged, and
        /// PopulateGroups then rebuilds all groups from what remains.
        /// </summary>
        private void OnDeleteCommand()
        {
            foreach (InstanceViewerInstanceVM instanceVM in SelectedGeometryInstances)
            {
                if (instanceVM.GeometricRelation.Component.InstanceType.HasFlag(SimInstanceType.SimulationNetworkNode) || instanceVM.GeometricRelation.Component.InstanceType.HasFlag(SimInstanceType.SimulationNetworkEdge))
                {
                    instanceVM.GeometricRelation.Component.Instances.Remove(instanceVM.GeometricRelation);
                    PopulateGroups();
                }
                foreach (SimInstancePlacementGeometry geometryRelation in instanceVM.GeometricRelation.Placements.OfType<SimInstancePlacementGeometry>())
                {
                    // When no geometry is found for a placement, the disassociation is skipped and
                    // only the instance removal follows.
                    BaseGeometry g = mainWindowVM.ProjectData.ComponentGeometryExchange.GetGeometry(geometryRelation);
                    if (g != null)
                    {
                        mainWindowVM.ProjectData.ComponentGeometryExchange.Disassociate(this.Component, g);
                    }
                }
                this.Component.Instances.Remove(instanceVM.GeometricRelation);
                PopulateGroups();
            }
        }

        /// <summary>
        /// Deletion requires write access to the component for the project's current user.
        /// </summary>
        private bool OnDeleteCommand_CanExecute()
        {
            return Component.HasAccess(ProjectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.Write);
        }

        /// <summary>
        /// The new filter and regex are stored before Refresh, because Refresh runs ViewFilter on
        /// every group with the stored values.
        /// </summary>
        public void Filter(IFilter filter, Regex highlightRegex)
        {
            this.CurrentFilter = filter;
            this.HighlightRegex = highlightRegex;

            this.GroupsView.Refresh();
        }
        /// <summary>
        /// Objects that are not groups are hidden; each group decides for itself whether it matches
        /// the filter and regex.
        /// </summary>
        private bool ViewFilter(object obj)
        {
            InstanceViewerGroupVM group = obj as InstanceViewerGroupVM;
            return group != null && group.Filter(this.CurrentFilter, this.HighlightRegex);
        }

        /// <summary>
        /// Gathers the selected items from every group, swaps the parameter handlers from the old
        /// selection to the new one, and then rebuilds the property editor groups.
        /// </summary>
        public void OnSelectionChanged()
        {
            var selection = new List<BaseInstanceListItemVM>();

            Groups.ForEach(x => x.GetSelectedItems(selection));

            //Remove old events
            foreach (InstanceViewerInstanceVM instanceVM in SelectedGeometryInstances)
            {
                // Detaching before Clear keeps subscriptions balanced: each selected instance adds
                // one handler per parameter and removes exactly that many later, even when several
                // instances share a component.
                if (instanceVM != null)
                {
                    instanceVM.GeometricRelation.Component.Parameters.CollectionChanged -= Parameters_CollectionChanged;
                    instanceVM.GeometricRelation.Component.Parameters.ForEach(p => p.PropertyChanged -= P_PropertyChanged);
                }
            }

            SelectedGeometryInstances.Clear();
            foreach (var selected in selection)
            {
                // Selected items of other BaseInstanceListItemVM types are ignored and get neither
                // handlers nor property editors.
                if (selected is InstanceViewerInstanceVM instanceVM)
                {
                    SelectedGeometryInstances.Add(instanceVM);

                    //Add newEvents
                    instanceVM.GeometricRelation.Component.Parameters.CollectionChanged += Parameters_CollectionChanged;
                    instanceVM.GeometricRelation.Component.Parameters.ForEach(p => p.PropertyChanged += P_PropertyChanged);
                }
            }

            this.HasSelectedItems = this.SelectedGeometryInstances.Any();
            var editors = InstancesToPropertyEditor();
            // PropertyGroups becomes null rather than an empty list when nothing is selected.
            if (editors.Any()) this.PropertyGroups = editors.ToList();
            else this.PropertyGroups = null;

            OpenGeometryOrNetwork.RaiseExecuteChanged();
        }

        /// <summary>
        /// Any property change on a watched parameter rebuilds the whole selection and its property
        /// editors.
        /// </summary>
        private void P_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnSelectionChanged();
        }

        /// <summary>
        /// Adding or removing a parameter also rebuilds the selection, so handlers reach the new
        /// parameters as well.
        /// </summary>
        private void Parameters_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnSelectionChanged();
        }

        /// <summary>
        /// Sorts one instance into groups by its component's InstanceType flags in three
        /// independent checks. Block and port types go to a simulation network group, types other
        /// than exactly node or edge go to a geometry group, and node or edge flags go to a flow
        /// network group. Callers ignore the return value.
        /// </summary>
        private InstanceViewerInstanceVM AddItem(SimComponentInstance relation)
        {
            //Create new relation "entry"
            InstanceViewerInstanceVM instanceVM = new InstanceViewerInstanceVM(relation, mainWindowVM, this, ServiceProvider);

            //Network
            if (relation.Component.InstanceType.HasFlag(SimInstanceType.SimulationNetworkBlock) || relation.Component.InstanceType.HasFlag(SimInstanceType.InPort) || relation.Component.InstanceType.HasFlag(SimInstanceType.OutPort))
            {
                // FirstOrDefault yields null when there is no simulation network placement, and
                // then the instance joins no simulation network group.
                SimInstancePlacementSimNetwork simNetRelation = (SimInstancePlacementSimNetwork)relation.Placements.FirstOrDefault(x => x is SimInstancePlacementSimNetwork);

                SimNetwork network = null;
                if (simNetRelation != null && simNetRelation.NetworkElement != null)
                {
                    // A port's ParentNetwork is the network of its block
                    network = simNetRelation.NetworkElement.ParentNetwork;
                    //Search for Group
                    var ListPairedGroup = Groups.FirstOrDefault(x => x.Type == InstanceViewerGroupVM.GroupType.SimNetwork && x.SimNetwork == network);
                    //Create new group if it does not already exist and add it to group list
                    if (ListPairedGroup == null)
                    {
                        // Simulation network groups are matched by type and by the network
                        // instance they were created with.
                        ListPairedGroup = new InstanceViewerGroupVM(this, InstanceViewerGroupVM.GroupType.SimNetwork, this.ServiceProvider, null, null, network);
                        Groups.Add(ListPairedGroup);
                    }
                    ListPairedGroup.Fields.Add(instanceVM);
                }

            }

            //Model geometry
            if (relation.Component.InstanceType != SimInstanceType.SimulationNetworkNode && relation.Component.InstanceType != SimInstanceType.SimulationNetworkEdge)
            {
                _ = mainWindowVM.ProjectExplorerVM;
                AssetManager assetManager = ProjectData.AssetManager;

                IGeometryViewerService geometryViewerService = ServiceProvider.GetService<IGeometryViewerService>();

                SimInstancePlacementGeometry geometryRelation = relation.Placements.OfType<SimInstancePlacementGeometry>().FirstOrDefault();
                // An instance without a geometry placement returns here, so it joins neither a
                // geometry group nor the flow network checks below.
                if (geometryRelation == null) return null;
                ResourceFileEntry instanceFileImage = assetManager.GetResource(geometryRelation.FileId) as ResourceFileEntry;

                // A file entry that cannot be resolved or no longer exists sends the instance to
                // the shared NoGeometry group.
                if (instanceFileImage != null && instanceFileImage.Exists)
                {
                    // One subscription is added for each instance placed on this file.
                    instanceFileImage.Deleted += this.Resource_Deleted;
                    //Search for Group
                    var ListPairedGroup = Groups.FirstOrDefault(x => x.Type == InstanceViewerGroupVM.GroupType.ValidGeometry && x.ResourceFileEntry == instanceFileImage);
                    //Create new group if it does not already exist and add it to group list
                    if (ListPairedGroup == null)
                    {
                        // Geometry groups are keyed by the ResourceFileEntry instance, so all
                        // instances on the same file share one group.
                        ListPairedGroup = new InstanceViewerGroupVM(this, InstanceViewerGroupVM.GroupType.ValidGeometry, this.ServiceProvider, null, instanceFileImage, null);
                        Groups.Add(ListPairedGroup);
                    }
                    ListPairedGroup.Fields.Add(instanceVM);
                }
                else
                {
                    //Search for Group
                    var noPathGroup = Groups.FirstOrDefault(x => x.Type == InstanceViewerGroupVM.GroupType.NoGeometry);
                    //Create new group if it does not already exist and add it to group list
                    if (noPathGroup == null)
                    {
                        noPathGroup = new InstanceViewerGroupVM(this, InstanceViewerGroupVM.GroupType.NoGeometry, this.ServiceProvider, null, null, null);
                        Groups.Add(noPathGroup);
                    }
                    noPathGroup.Fields.Add(instanceVM);
                }
            }

            //Network
            if (relation.Component.InstanceType.HasFlag(SimInstanceType.SimulationNetworkEdge) || relation.Component.InstanceType.HasFlag(SimInstanceType.SimulationNetworkNode))
            {
                // Like the simulation network lookup, a missing flow network placement leaves
                // network null.
                SimInstancePlacementNetwork networkRelation = (SimInstancePlacementNetwork)relation.Placements.FirstOrDefault(x => x is SimInstancePlacementNetwork);

                SimFlowNetwork network = null;
                if (networkRelation != null && networkRelation.NetworkElement != null)
                {
                    if (networkRelation.NetworkElement is SimFlowNetworkEdge edge)
                    {
                        // The network is the first recorded one whose nested edges contain this
                        // edge; nodes are found the same way through nested nodes.
                        var foundNetwork = mainWindowVM.ProjectData.NetworkManager.NetworkRecord.FirstOrDefault(nw => nw.GetNestedEdges().Contains(edge));
                        if (foundNetwork != null)
                        {
                            network = foundNetwork;
                        }
                    }
                    else if (networkRelation.NetworkElement is SimFlowNetworkNode node)
                    {
                        var foundNetwork = mainWindowVM.ProjectData.NetworkManager.NetworkRecord.FirstOrDefault(nw => nw.GetNestedNodes().Contains(node));
                        if (foundNetwork != null)
                        {
                            network = foundNetwork;
                        }
                    }
                }
                // Flow network groups are matched by type and by the exact network object.
                if (network != null)
                {
                    //Search for Group
                    var ListPairedGroup = Groups.FirstOrDefault(x => x.Type == InstanceViewerGroupVM.GroupType.ValidNetwork && x.Network == network);
                    //Create new group if it does not already exist and add it to group list
                    if (ListPairedGroup == null)
                    {
                        ListPairedGroup = new InstanceViewerGroupVM(this, InstanceViewerGroupVM.GroupType.ValidNetwork, this.ServiceProvider, network, null, null);
                        Groups.Add(ListPairedGroup);
                    }
                    ListPairedGroup.Fields.Add(instanceVM);
                }

                // Node or edge instances whose network cannot be resolved share the single
                // NoNetwork group.
                if (network == null)
                {
                    //Search for Group
                    var noNetworkGroup = Groups.FirstOrDefault(x => x.Type == InstanceViewerGroupVM.GroupType.NoNetwork);
                    //Create new group if it does not already exist and add it to group list
                    if (noNetworkGroup == null)
                    {
                        noNetworkGroup = new InstanceViewerGroupVM(this, InstanceViewerGroupVM.GroupType.NoNetwork, this.ServiceProvider, null, null, null);
                        Groups.Add(noNetworkGroup);
                    }
                    noNetworkGroup.Fields.Add(instanceVM);
                }
            }
            return instanceVM;
        }

        /// <summary>
        /// Removes the instance from each group that currently lists it. The groups are copied to a
        /// list first so the query is not enumerated while groups change, and the caller then
        /// removes any group left empty.
        /// </summary>
        [SuppressMessage("Major Code Smell", "S4143:Collection elements should not be replaced unconditionally", Justification = "We can only remove a specific element from the collection, not all of them.")]
        private void RemoveItem(SimComponentInstance geomRelation)
        {
            // Every group holding the instance is updated.
            foreach (InstanceViewerGroupVM instanceGroup in Groups.Where(group => group.Fields.Any(field => field.GeometricRelation == geomRelation)).ToList())
                instanceGroup.RemoveItem(geomRelation);
        }

        /// <summary>
        /// Clear drops every group, including empty ones, and AddItem then recreates only the
        /// groups that still have instances.
        /// </summary>
        private void PopulateGroups()
        {
            this.Groups.Clear();

            //Create new Groups
            foreach (SimComponentInstance relation in this.Component.Instances.ToList())
            {
                // Iterates over a copy of Instances, so changes made while groups are rebuilt do
                // not disturb the loop.
                this.AddItem(relation);
            }
        }

        /// <summary>
        /// Yields a single property group for the selection, or nothing when the selection is
        /// empty.
        /// </summary>
        private IEnumerable<PropertyItemsGroup> InstancesToPropertyEditor()
        {
            if (SelectedGeometryInstances.Count > 0)
            {
                string groupName = "";
                if (this.SelectedGeometryInstances.Count == 1)
                {
                    // With one instance the title uses the single-item format with that instance's
                    // name; with three, the multiple-item format receives the count 3.
                    groupName = string.Format(Lang.CM_PROP_COMPONENT_TITLE_SINGLE, SelectedGeometryInstances.First().Name);
                }
                else if (this.SelectedGeometryInstances.Count > 1)
                {
                    groupName = string.Format(Lang.CM_PROP_COMPONENT_TITLE_MULTIPLE, this.SelectedGeometryInstances.Count);
                }

                // Each selected instance becomes one type descriptor built by
                // PropertyVMFromGeometryInstance.
                PropertyItemsGroup relationGroup = new PropertyItemsGroup(groupName, "geometryinstancegroup",
                    this.SelectedGeometryInstances.Select(x => this.PropertyVMFromGeometryInstance(x.GeometricRelation)));

                PropertyItemsGroup relationGroup2 = new PropertyItemsGroup(groupName, "geometryinstancegroup",
                    this.SelectedGeometryInstances.Select(x => this.GetNonPersistantInstanceProperties(x.GeometricRelation)));

                yield return relationGroup;
            }
        }

        /// <summary>
        /// Wraps the instance in an InstancePropertyVM and a type descriptor for this component,
        /// passing true as the last argument.
        /// </summary>
        private object PropertyVMFromGeometryInstance(SimComponentInstance geomRelation)
        {
            InstancePropertyVM viewModel = new InstancePropertyVM(geomRelation);
            return new ComponentInstanceTypeDescriptor(this.Component, geomRelation, viewModel, true);
        }

        /// <summary>
        /// Builds the same descriptor as PropertyVMFromGeometryInstance except that the last
        /// argument is false.
        /// </summary>
        private object GetNonPersistantInstanceProperties(SimComponentInstance geomRelation)
        {
            InstancePropertyVM viewModel = new InstancePropertyVM(geomRelation);
            return new ComponentInstanceTypeDescriptor(this.Component, geomRelation, viewModel, false);
        }
    }
}
