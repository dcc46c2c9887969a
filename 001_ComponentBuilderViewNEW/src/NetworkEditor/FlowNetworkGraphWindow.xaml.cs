using ComponentBuilder.ViewNEW.Components;
using ComponentBuilder.ViewNEW.MainWindowContent;
using ComponentBuilder.ViewNEW.NetworkList;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.FlowNetworks;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.NetworkEditor
{
    /// <summary>
    /// Editor window of a <see cref="SimFlowNetwork"/>: lists and draws its nodes, nested networks and edges, adds nodes (at the
    /// point clicked after + Node) and edges, removes elements, assigns a component to or disassociates it from the element
    /// clicked after Assign / Disassociate (<see cref="ManagementState"/>) and opens the <see cref="NetworkPropertyEditorDialog"/> of an element.
    /// Opened by the network list (one window per network, see <see cref="MainWindowVM.OpenNetworkEditors"/>)
    /// </summary>
    public partial class FlowNetworkGraphWindow : Window
    {
        #region Properties

        /// <summary>
        /// The component list of the main window
        /// </summary>
        public ComponentListVM ComponentListVM { get; }

        /// <summary>
        /// The network list of the main window
        /// </summary>
        public NetworkListVM NetworkListVM { get; }

        /// <summary>
        /// The services of the main window
        /// </summary>
        public IServicesProvider ServiceProvider { get; }

        /// <summary>
        /// The network factory the <see cref="Network"/> belongs to
        /// </summary>
        public SimNetworkFactory CompManager { get; set; }

        /// <summary>
        /// The edited network
        /// </summary>
        public SimFlowNetwork Network
        {
            get { return this.network; }
            set
            {
                if (this.network != null)
                {
                    this.network.ElementAdded -= Network_ElementChanged;
                    this.network.ElementDeleted -= Network_ElementChanged;
                    this.network.PropertyChanged -= Network_PropertyChanged;
                }

                this.network = value;

                if (this.network != null)
                {
                    this.network.ElementAdded += Network_ElementChanged;
                    this.network.ElementDeleted += Network_ElementChanged;
                    this.network.PropertyChanged += Network_PropertyChanged;
                }
                this.Title = this.network?.Name;
                UpdateElements();
            }
        }
        private SimFlowNetwork network;

        /// <summary>
        /// The nodes, nested networks and edges of the <see cref="Network"/>
        /// </summary>
        public ObservableCollection<SimFlowNetworkElement> Elements { get; } = new ObservableCollection<SimFlowNetworkElement>();

        /// <summary>
        /// What the next click on the drawing does (<see cref="ManagementState.ADD_NODE"/>, <see cref="ManagementState.ASSIGN_COMP"/>
        /// or <see cref="ManagementState.DISASSOC_COMP"/>); it is <see cref="ManagementState.NEUTRAL"/> again after the click
        /// </summary>
        private ManagementState managementState = ManagementState.NEUTRAL;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowNetworkGraphWindow"/> class
        /// </summary>
        /// <param name="componentListVM">The component list of the main window</param>
        /// <param name="networkListVM">The network list of the main window</param>
        /// <param name="serviceProvider">The services of the main window</param>
        public FlowNetworkGraphWindow(ComponentListVM componentListVM, NetworkListVM networkListVM, IServicesProvider serviceProvider)
        {
            this.ComponentListVM = componentListVM;
            this.NetworkListVM = networkListVM;
            this.ServiceProvider = serviceProvider;

            InitializeComponent();
            this.PART_Elements_ListBox.ItemsSource = this.Elements;
            this.PART_Graph_ItemsControl.ItemsSource = this.Elements;
        }

        private void UpdateElements()
        {
            this.Elements.Clear();
            if (this.network == null)
                return;

            foreach (var node in this.network.ContainedNodes.Values)
                this.Elements.Add(node);
            foreach (var subNetwork in this.network.ContainedFlowNetworks.Values)
                this.Elements.Add(subNetwork);
            foreach (var edge in this.network.ContainedEdges.Values)
                this.Elements.Add(edge);
        }

        private void Network_ElementChanged(object sender, SimFlowNetworkElement element)
        {
            UpdateElements();
        }

        private void Network_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SimFlowNetwork.Name))
                this.Title = this.network.Name;
        }

        #region Editing

        private void AddNode_Click(object sender, RoutedEventArgs e)
        {
            this.managementState = ManagementState.ADD_NODE;
        }

        private void AssignComponent_Click(object sender, RoutedEventArgs e)
        {
            this.managementState = ManagementState.ASSIGN_COMP;
        }

        private void DisassociateComponent_Click(object sender, RoutedEventArgs e)
        {
            this.managementState = ManagementState.DISASSOC_COMP;
        }

        /// <summary>
        /// Carries out the <see cref="managementState"/> at the clicked point or on the clicked element
        /// </summary>
        private void Graph_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var element = (e.OriginalSource as FrameworkElement)?.DataContext as SimFlowNetworkElement;

            if (this.network != null && this.managementState == ManagementState.ADD_NODE)
            {
                var position = e.GetPosition(this.PART_Graph_ItemsControl);
                var name = string.Format(Lang.CM_NETWORK_NODE_NAME_FORMAT, this.network.ContainedNodes.Count + 1);
                this.network.AddNode(name, new SimPoint(position.X, position.Y));
            }
            else if (element != null && this.managementState == ManagementState.ASSIGN_COMP)
                AssignComponent(element);
            else if (element != null && this.managementState == ManagementState.DISASSOC_COMP)
                DisassociateComponent(element);

            this.managementState = ManagementState.NEUTRAL;
        }

        /// <summary>
        /// Lets the user pick a component of the element's instance type and places a new instance of it on the element
        /// (replacing the one placed there before)
        /// </summary>
        private void AssignComponent(SimFlowNetworkElement element)
        {
            var instanceType = element is SimFlowNetworkEdge ? SimInstanceType.SimulationNetworkEdge : SimInstanceType.SimulationNetworkNode;
            var filters = new List<IFilter<SimComponent>>
            {
                new ComponentNotAssociatedFilter(element.Content?.Component),
                new InstanceTypeFilter(instanceType),
            };

            var component = this.ServiceProvider.GetService<IComponentSelectionService>()?.SelectComponent(filters, element.Content?.Component, this);
            if (component != null)
            {
                DisassociateComponent(element);
                component.Instances.Add(new SimComponentInstance(new SimInstancePlacementNetwork(element, instanceType)));
            }
        }

        /// <summary>
        /// Takes the network placement of the element's instance away; an instance left without placements is removed from its component
        /// </summary>
        private void DisassociateComponent(SimFlowNetworkElement element)
        {
            var instance = element.Content;
            if (instance == null)
                return;

            instance.Placements.Remove(instance.Placements.OfType<SimInstancePlacementNetwork>().First(x => x.NetworkElement == element));
            if (instance.Placements.Count == 0)
                instance.Component?.Instances.Remove(instance);
        }

        /// <summary>
        /// Connects the first selected node (start) with the second selected node (end)
        /// </summary>
        private void AddEdge_Click(object sender, RoutedEventArgs e)
        {
            var nodes = this.PART_Elements_ListBox.SelectedItems.OfType<SimFlowNetworkNode>().ToList();
            if (this.network == null || nodes.Count != 2)
                return;

            this.network.AddEdge(string.Empty, nodes[0], nodes[1]);
        }

        private void Remove_Click(object sender, RoutedEventArgs e)
        {
            if (this.network == null)
                return;

            var selected = this.PART_Elements_ListBox.SelectedItems.OfType<SimFlowNetworkElement>().ToList();
            // Edges first: removing a node removes its edges as well
            foreach (var edge in selected.OfType<SimFlowNetworkEdge>())
                this.network.RemoveEdge(edge);
            foreach (var node in selected.OfType<SimFlowNetworkNode>())
                this.network.RemoveNode(node);
        }

        private void Properties_Click(object sender, RoutedEventArgs e)
        {
            if (this.PART_Elements_ListBox.SelectedItem is SimFlowNetworkElement element)
            {
                var dialog = new NetworkPropertyEditorDialog(new NetworkPropertyEditorVM(element, this.ServiceProvider)) { Owner = this };
                dialog.ShowWindowDialog();
            }
        }

        #endregion

        /// <summary>
        /// Unsubscribes from the network and takes the window out of the open editors
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (this.network != null)
                MainWindowVM.OpenNetworkEditors.Remove(this.network);
            this.Network = null;
            base.OnClosed(e);
        }
    }
}
