/*
 * Presents one SimNetwork as a node in the network list tree and keeps that node in step with the
 * model. The constructor wraps the network, builds child nodes for directly contained
 * sub-networks, and subscribes to the network's property and collection events so that renames and
 * added or removed sub-networks reach the UI. Child nodes are shown through a collection view that
 * is live-sorted by name. Edit, delete and duplicate are forwarded to the owning list view model.
 * Conversion to geometry is handled here, and it is only enabled while the network has no linked
 * geometry file.
 */
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.NetworkList
{
    /// <summary>
    /// Viewmodel for a SimNetwork
    /// </summary>
    public class SimNetworkListNetworkVM : BaseNetworkListNetworkVM
    {
        #region Model


        /// <summary>
        /// The network
        /// </summary>
        public SimNetwork Network { get; set; }

        /// <summary>
        /// The name of this network
        /// </summary>
        public override string Name
        {
            // Reads and writes straight through to the model, so a rename raises the model's
            // PropertyChanged, which Network_PropertyChanged re-raises as this Name.
            get { return Network.Name; }
            set { Network.Name = value; }
        }

        #endregion
        #region Fields

        /// <summary>
        /// Cached from the list view model in the constructor, and used for project data, services
        /// and the owner window.
        /// </summary>
        private MainWindowContent.MainWindowVM mainWindowVM;

        #endregion 
        #region UI Logic

        /// <summary>
        /// The list of children of this network
        /// </summary>
        public override ObservableCollection<BaseNetworkListNetworkVM> ChildrenNetworks
        {
            get => children;
            set
            {
                // Replacing the collection does not rebuild ChildNetworksView, which keeps
                // wrapping the collection that existed when the constructor finished.
                children = value;
                NotifyPropertyChanged(nameof(ChildrenNetworks));
            }
        }

        /// <summary>
        /// The children of this network displayed in the list
        /// </summary>
        public ICollectionView ChildNetworksView { get; protected set; }

        /// <summary>
        /// The children of the network
        /// </summary>
        public override IEnumerable Children => this.ChildNetworksView;

        /// <summary>
        /// The children of the network
        /// </summary>
        public override IEnumerable UnfilteredChildren => this.ChildrenNetworks;

        /// <summary>
        /// Represents the command to edit the item
        /// </summary>
        public override LCommand EditCommand { get; set; }

        /// <summary>
        /// Represents the command to delete the SimNetwork
        /// </summary>        
        public override LCommand DeleteCommand { get; set; }

        /// <summary>
        /// Represents the command to duplicate the SimNetwork
        /// </summary>        
        public override LCommand DuplicateCommand { get; set; }
        /// <summary>
        /// Represents the command to Convert the network to geometry
        /// </summary>
        public LCommand ConvertToGeometryCommand { get; private set; }

        /// <summary>
        /// Built once in the constructor from the wrapped network, with false as its second
        /// argument.
        /// </summary>
        private SIMULTAN.UI.Controls.TypeEditors.NetworkGeometryState networkGeometryState;
        /// <summary>
        /// Represents the state of the linked geometry for this network
        /// </summary>
        public SIMULTAN.UI.Controls.TypeEditors.NetworkGeometryState NetworkGeometryState
        {
            get { return networkGeometryState; }
            set
            {
                // Notifies only on a real change, which avoids redundant binding updates.
                if (networkGeometryState != value)
                {
                    networkGeometryState = value;
                    NotifyPropertyChanged(nameof(NetworkGeometryState));
                }
            }
        }

        #endregion
        #region Constructor

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="network">The underlying Model</param>
        /// <param name="networkListVM">The underlying view model</param>
        public SimNetworkListNetworkVM(SimNetwork network, NetworkListVM networkListVM) : base(networkListVM)
        {
            // Must run before any command or conversion uses mainWindowVM.
            this.mainWindowVM = networkListVM.MainWindowVM;
            this.Network = network;
            // Network must already be assigned here, because the state is created from it.
            this.NetworkGeometryState = new SIMULTAN.UI.Controls.TypeEditors.NetworkGeometryState(this.Network, false);
            Network.PropertyChanged += Network_PropertyChanged;

            // InitChildren runs before the CollectionChanged subscription, so the initial children
            // are built only once and later changes come through the event.
            InitChildren(network);
            Network.ContainedElements.CollectionChanged += ContainedElements_CollectionChanged;


            this.EditCommand = new LCommand(
                x => OnEditNewCommand(),
                x => OnEditCommand_CanEecute());
                     

            this.DeleteCommand = new LCommand(
                x => OnRemoveCommand(),
                x => OnRemoveCommand_CanExecute());

            this.DuplicateCommand = new LCommand(
                x => OnDuplicateCommand(),
                x => OnDuplicateCommand_CanExecute());

            this.ConvertToGeometryCommand = new LCommand(    
                x => OnConvertToGeometryCommand(),
                x => OnOnConvertToGeometryCommand_CanExecute());

            // Created after InitChildren, because InitChildren assigns a new ChildrenNetworks
            // collection and the view has to wrap that final instance.
            this.ChildNetworksView = CollectionViewSource.GetDefaultView(this.ChildrenNetworks);
            // Live sorting on Name resorts a child when it is renamed, because each child
            // re-raises its network's Name change as its own Name.
            this.ChildNetworksView.SortDescriptions.Add(new SortDescription(nameof(this.Name), ListSortDirection.Ascending));
            ((ListCollectionView)ChildNetworksView).IsLiveSorting = true;
            ((ListCollectionView)ChildNetworksView).LiveSortingProperties.Add(nameof(this.Name));


        }
        #endregion
        #region SimNetwork Children Logic

        /// <summary>
        /// Holds one SimNetworkListNetworkVM per directly contained SimNetwork, in model order; the
        /// view supplies the sorting.
        /// </summary>
        private ObservableCollection<BaseNetworkListNetworkVM> children;



        /// <summary>
        /// Mirrors Add and Remove on the model's contained elements into child nodes, and only
        /// SimNetwork items are turned into nodes. Other actions such as Replace, Move and Reset
        /// leave the children unchanged.
        /// </summary>
        private void ContainedElements_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    if (e.NewItems.Count > 0)
                    {
                        foreach (var item in e.NewItems)
                        {
                            var resource = item as SimNetwork;
                            if (resource != null) AddChild(resource);
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    if (e.OldItems.Count > 0)
                    {
                        foreach (var item in e.OldItems)
                        {
                            var resource = item as SimNetwork;
                            if (resource != null) RemoveChild(resource);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Maps model property names to this view model's property names, and only Name is
        /// forwarded.
        /// </summary>
        private static readonly Dictionary<string, string> propertyTranslation = new Dictionary<string, string>()
        {
            { nameof(SimNetwork.Name), nameof(Name) },
        };
        private void Network_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A model property that has no entry in the map raises no notification here.
            if (propertyTranslation.TryGetValue(e.PropertyName, out string prop))
            {
                this.NotifyPropertyChanged(prop);
            }
        }
        #endregion
        #region Commands
        private void OnEditNewCommand()
        {
            // Opens the editor for this node's own network rather than the selection.
            this.NetworkListVM.OpenNewSimNetworkEditor(this.Network);
        }
        private bool OnEditCommand_CanEecute()
        {
            return true;
        }
        private void OnRemoveCommand()
        {
            // Acts on the list's current selection, not only on this node.
            this.NetworkListVM.Remove();
        }
        private bool OnRemoveCommand_CanExecute()
        {
            // Needs a non-empty selection and a list that is not read-only, and each selected item
            // is then checked.
            if(this.NetworkListVM.SelectedNetworks.Count > 0 && !this.NetworkListVM.IsReadOnlyList)
            {
                foreach (var item in this.NetworkListVM.SelectedNetworks)
                {
                    if (item is NetworkListNetworkVM fn && fn.Network.Parent != null) return false; // Do not allow deleting sub-networks -> should be managed by the top-level network, otherwise weird errors occur, especially during undo/redo
                    // Any selected sub-network disables deletion for the whole selection, so only
                    // top-level networks can be deleted.
                    if (item is SimNetworkListNetworkVM sn && sn.Network.ParentNetwork != null) return false;
                }
                return true;
            }
            else 
                return false;
        }

        /// <summary>
        /// Removes the Network
        /// </summary>
        public void Remove()
        {
            // Removes the network from the project's SimNetworks collection.
            this.mainWindowVM.ProjectData.SimNetworks.Remove(this.Network);
        }


        private void OnConvertToGeometryCommand()
        {
            // An index of -1 means no geometry file is linked yet, which matches the CanExecute
            // check.
            if (Network.IndexOfGeometricRepFile != -1) // the SimNetwork is already linked to a geometry Model
                return;

            // Asks for a target .simgeo file through the project service, owned by the main
            // window.
            FileInfo exportFile = this.mainWindowVM.ServiceProvider.GetService<IProjectService>().SaveFile(
                Lang.GEO_SAVE_LINKED_NETWORK_TITLE,
                string.Format("{0} ({1})|{1}|{2} ({3})|{3}", Lang.GEO_GEOMETRY_FILES, Lang.GEO_GEOMETRY_FILES_FILTER, Lang.GEO_ALL_FILES, "*.*"),
                ".simgeo",
                mainWindowVM.Window);
            // A null result skips the conversion.
            if (exportFile != null)
            {
                try
                {
                    // Exports the network into a new geometry model stored in the chosen file.
                    var convertedModel = mainWindowVM.ProjectData.ComponentGeometryExchange.ConvertSimNetwork(Network, exportFile, mainWindowVM.ProjectData.DispatcherTimerFactory);

                    // Remove converted model, because the underlying SimNetwork is already exported in its own file - this breaks connections later on otherwise as there can be 1 file per container
                    // nonetheless keep it in the main project for the geometry to show up
                    if (convertedModel != null)
                        mainWindowVM.ProjectData.GeometryModels.RemoveGeometryModel(convertedModel);
                }
                catch (ModelInconsistentException exc)
                {
                    // A model that is not consistent is reported to the user instead of being
                    // thrown, and nothing is removed in that case.
                    this.mainWindowVM.ServiceProvider.GetService<IMessageService>().ShowMessage(string.Format(Lang.GEO_SAVE_MODEL_INCONSISTENT, exc.Message), Lang.GEO_SAVE_MODEL_INCONSISTENT_TITLE);
                }
            }
        }

        /// <summary>
        /// Builds a fresh child list containing one node for each SimNetwork directly contained in
        /// the given network.
        /// </summary>
        private void InitChildren(SimNetwork network)
        {
            this.ChildrenNetworks = new ObservableCollection<BaseNetworkListNetworkVM>();

            foreach (var elem in network.ContainedElements.Where(t => t is SimNetwork))
            {
                if (elem is SimNetwork childNetwork)
                {
                    AddChild(childNetwork);
                }
            }
        }

        private void AddChild(SimNetwork network)
        {
            // Each child node subscribes to its own network, so the tree builds itself recursively
            // to any depth.
            SimNetworkListNetworkVM simNetwork = new SimNetworkListNetworkVM(network, this.NetworkListVM);
            this.ChildrenNetworks.Add(simNetwork);
        }

        private void RemoveChild(SimNetwork network)
        {
            // Finds the node whose wrapped network is the removed model object, compared by
            // reference.
            var child = this.ChildrenNetworks.First(t => t is SimNetworkListNetworkVM snt && snt.Network == network);
            if (child != null)
                this.ChildrenNetworks.Remove(child);
        }

        /// <summary>
        /// Keeps the convert command in line with the early return in OnConvertToGeometryCommand.
        /// </summary>
        private bool OnOnConvertToGeometryCommand_CanExecute()
        {
            if (Network.IndexOfGeometricRepFile != -1) // the SimNetwork is already linked to a geometry Model
                return false;
            return true;
        }

        private void OnDuplicateCommand()
        {
            // Forwards to the list view model, which acts on its selection.
            this.NetworkListVM.Duplicate();
        }

        private bool OnDuplicateCommand_CanExecute()
        {
            // Same selection and read-only rules as delete, but without the top-level restriction.
            if (this.NetworkListVM.SelectedNetworks.Count > 0 && !this.NetworkListVM.IsReadOnlyList)
                return true;
            else
                return false;
        }



        /// <inheritdoc />
        public override List<BaseNetworkListVM> GetSelectedItems(List<BaseNetworkListVM> resultList)
        {
            // Visits children before the node itself, so selected descendants appear in the result
            // before their selected ancestors.
            ChildrenNetworks.ToList().ForEach(x => x.GetSelectedItems(resultList));
            if (this.IsSelected)
                resultList.Add(this);

            return resultList;
        }

        /// <summary>
        /// Clones and renames the SimNetwork
        /// </summary>
        public void Duplicate(SimNetwork selectedNetwork)
        {
            // Access checking on the project's components is turned off only for this block and
            // restored when it is disposed.
            using (AccessCheckingDisabler.Disable(mainWindowVM.ProjectData.Components))
            {
                // Starts from the plain copy name formatted with the source network's name.
                string newName = String.Format(Lang.CM_SIMNETWORK_NEW_NAME_COPY, selectedNetwork.Name);
                int counter = 1;
                // Each collision moves to the numbered format. If the plain copy name and the name
                // with counter 1 are both taken, the loop ends on the name with counter 2, and
                // counter is left at 3.
                while (this.NetworkListVM.MainWindowVM.ProjectData.SimNetworks.Any(x => x.Name == newName))
                {
                    newName = String.Format(Lang.CM_SIMNETWORK_NEW_NAME_COLLISION_COPY, selectedNetwork.Name, counter);
                    counter++;
                }

                // The clone receives the unique name and is placed into the project's SimNetworks
                // collection.
                selectedNetwork.Clone(newName, this.NetworkListVM.MainWindowVM.ProjectData.SimNetworks);
            }
            return;

        }
        #endregion
    }
}
