/*
 * Shows which component the network elements in Values reference, and lets the user assign a
 * component to them or remove it. Values holds AssignedComponentListVM wrappers. UpdateComponents
 * rebuilds Components as a list with at most one entry: AssignedComponentVM when every element
 * shares one component, AssignedComponentsDifferentVM when they differ, or nothing when none has
 * an instance. The control subscribes to PropertyChanged on each element so that a
 * ComponentInstance change rebuilds the list. Loaded re-subscribes, Unloaded unsubscribes, and
 * replacing Components disposes the old entries.
 */
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimNetworks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SIMULTAN.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SIMULTAN.Utils;
using SIMULTAN.Data.Geometry;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ComponentBuilder.ViewNEW.SimNetworkEditor.ViewModels;
using SIMULTAN.Serializer.SimGeo;
using SIMULTAN.Serializer;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Filters;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor
{
    /// <summary>
    /// Pairs one network element with the service provider that the commands use to find services;
    /// the items in Values are instances of this.
    /// </summary>
    public class AssignedComponentListVM : ServiceProviderVM
    {
        public IElementWithComponent NetworkElement { get; }

        public AssignedComponentListVM(IElementWithComponent networkElements,
                                       IServicesProvider serviceProvider) : base(serviceProvider)
        {
            this.NetworkElement = networkElements;
        }
    }

    /// <summary>
    /// List entry used when the elements reference different components; it holds only the element
    /// list.
    /// </summary>
    public class AssignedComponentsDifferentVM : AssignedComponentBaseVM
    {
        public AssignedComponentsDifferentVM(IEnumerable<AssignedComponentListVM> networkElements) : base(networkElements)
        { }
    }

    /// <summary>
    /// List entry used when all elements share one component, which it exposes for display and for
    /// jumping to it.
    /// </summary>
    public class AssignedComponentVM : AssignedComponentBaseVM
    {
        public SimComponent Component { get; }

        public string Name => this.Component?.Name;

        #region JumpToComponentCommand

        public ICommand JumpToComponentCommand { get; }

        public AssignedComponentVM(SimComponent component,
                                   IEnumerable<AssignedComponentListVM> networkElements) : base(networkElements)
        {
            this.Component = component;
            // The jump is disabled while Component is null.
            this.JumpToComponentCommand = new LCommand(x => this.OnJumpToComponentCommand(),
                                                   x => this.Component != null);
        }

        private void OnJumpToComponentCommand()
        {
            // The service comes from the first element's provider; with no elements, or no
            // registered IJumpToService, nothing happens.
            if (this.NetworkElements.Any())
                this.NetworkElements.First().ServiceProvider.GetService<IJumpToService>()?.JumpTo(this.Component);
        }
        #endregion
    }

    public partial class AssignedComponentListControl : UserControl, INotifyPropertyChanged
    {
        public IEnumerable Values
        {
            get { return (IEnumerable)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }

        public static readonly DependencyProperty ValuesProperty =
            DependencyProperty.Register("Values", typeof(IEnumerable), typeof(AssignedComponentListControl),
            new PropertyMetadata(null, new PropertyChangedCallback(Values_PropertyChanged)));

        private static void Values_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Rebuilds the entries first, then moves the PropertyChanged subscriptions from the
            // old list to the new one, then refreshes the associate command, whose CanExecute
            // depends on the element types.
            AssignedComponentListControl control = (AssignedComponentListControl)d;
            control.UpdateComponents();
            control.ReattachEvents((e.OldValue as IEnumerable)?.OfType<AssignedComponentListVM>(),
                                   (e.NewValue as IEnumerable)?.OfType<AssignedComponentListVM>());

            ((LCommand)control.AssociateComponentCommand).RaiseExecuteChanged();
        }

        /// <summary>
        /// Drops items of other types and yields an empty sequence when Values is null, so callers
        /// need no null checks.
        /// </summary>
        public IEnumerable<AssignedComponentListVM> TypedValues => this.Values?.OfType<AssignedComponentListVM>() ?? Enumerable.Empty<AssignedComponentListVM>();


        private IEnumerable<AssignedComponentBaseVM> components;
        public IEnumerable<AssignedComponentBaseVM> Components
        {
            get => this.components;
            private set
            {
                // Compares references, so assigning the same list instance does nothing and does
                // not dispose entries that are still shown.
                if (this.components != value)
                {
                    // Old entries are disposed before the new ones replace them; the disassociate
                    // command is then refreshed because its CanExecute reads Components.
                    this.components?.ForEach(x => x.Dispose());

                    this.components = value;
                    this.NotifyPropertyChanged();
                    ((LCommand)this.DisassociateComponentCommand).RaiseExecuteChanged();
                }
            }
        }
        /// <summary>
        /// True when all elements reference the same component.
        /// </summary>
        bool hasSameValue = false;

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] string property = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        public ICommand AssociateComponentCommand { get; }
        public ICommand DisassociateComponentCommand { get; }

        public AssignedComponentListControl()
        {
            // The commands are created before InitializeComponent because Values_PropertyChanged
            // casts AssociateComponentCommand, and Values may already be set while the XAML
            // initializes.
            this.AssociateComponentCommand = new LCommand(x => this.OnAssociateCommand(), x => this.OnAssociateCommand_CanExecute());
            this.DisassociateComponentCommand = new LCommand(x => this.OnDisassociateCommand(), x => this.OnDisassociateCommand_CanExecute());

            this.InitializeComponent();
        }

        private void UpdateComponents()
        {
            var components = new List<AssignedComponentBaseVM>();
            // Example: instances referencing A, A and none. Any is true and the representative is
            // A, but the third element yields null, so All fails and a "different" entry is shown.
            // If no element has an instance, the list stays empty and hasSameValue is false.
            var values = this.TypedValues.ToList();
            if (values.Any(x => x.NetworkElement.ComponentInstance != null))
            {
                var representativeComponent = values[0].NetworkElement.ComponentInstance?.Component;
                if (values.All(x => x.NetworkElement.ComponentInstance?.Component == representativeComponent))
                {
                    // Everything references the same component, so we can just show the reference
                    components.Add(new AssignedComponentVM(representativeComponent, values));
                    this.hasSameValue = true;
                }
                else
                {
                    // We reference different components. We'll show an error
                    components.Add(new AssignedComponentsDifferentVM(values));
                    this.hasSameValue = false;
                }
            }
            else
            {
                this.hasSameValue = false;
            }

            this.Components = components;
        }

        /// <summary>
        /// Each NetworkElement is cast to INotifyPropertyChanged, so every element must implement
        /// it. Removing before adding means passing the same list on both sides leaves exactly one
        /// subscription per element.
        /// </summary>
        private void ReattachEvents(IEnumerable<AssignedComponentListVM> oldItems, IEnumerable<AssignedComponentListVM> newItems)
        {
            if (oldItems != null)
            {
                foreach (var network in oldItems)
                {
                    ((INotifyPropertyChanged)network.NetworkElement).PropertyChanged -= this.NetworkElement_PropertyChanged;
                }
            }

            if (newItems != null)
            {
                foreach (var network in newItems)
                {
                    ((INotifyPropertyChanged)network.NetworkElement).PropertyChanged += this.NetworkElement_PropertyChanged;
                }
            }
        }

        private void NetworkElement_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of ComponentInstance triggers a rebuild; other property changes are
            // ignored.
            if (e.PropertyName == nameof(IElementWithComponent.ComponentInstance))
            {
                this.UpdateComponents();
            }
        }

        private void PART_ControlRoot_Loaded(object sender, RoutedEventArgs e)
        {
            // The same list goes on both sides, so a subscription left from an earlier load is
            // removed before it is added again and is not doubled.
            this.ReattachEvents(this.TypedValues, this.TypedValues);
            this.UpdateComponents();
        }

        private void PART_ControlRoot_Unloaded(object sender, RoutedEventArgs e)
        {
            // Setting Components to null disposes the current entries; the next Loaded rebuilds
            // them.
            this.ReattachEvents(this.TypedValues, null);
            this.Components = null;
        }

        #region Commands
        /// <summary>
        /// Associate a component with the selected Blocks
        /// </summary>
        private void OnAssociateCommand()
        {
            if (!this.OnAssociateCommand_CanExecute()) return;

            // Only SimNetworkBlock elements receive the assignment; the CanExecute check has
            // already required that every element is one.
            var networks = this.TypedValues.Select(x => x.NetworkElement).OfType<SimNetworkBlock>().ToList();
            // The provider comes from the first wrapper and is used without a null check once
            // blocks exist.
            IServicesProvider serviceProvider = this.TypedValues.FirstOrDefault()?.ServiceProvider;

            var filter = new List<IFilter<SimComponent>>();
            SimComponent currentlyAssignedComponent = null;
            if (networks.Any())
            {
                var firstNetwork = networks.First();
                // Only when all blocks share one component is it passed as the current selection
                // and given to a ComponentNotAssociatedFilter.
                if (this.hasSameValue && firstNetwork.ComponentInstance != null)
                {
                    currentlyAssignedComponent = firstNetwork.ComponentInstance.Component;
                    filter.Add(new ComponentNotAssociatedFilter(currentlyAssignedComponent));
                }
                filter.Add(new InstanceTypeFilter(SimInstanceType.SimulationNetworkBlock));
                filter.Add(new HasAccessFilter(SimComponentAccessPrivilege.Read));
                filter.Add(new HasSubtreeAccessFilter(SimComponentAccessPrivilege.Read));
                filter.Add(new InstanceTypeFilter(SimInstanceType.SimulationNetworkBlock));

                // Without a selection service the result is null and nothing is assigned.
                SimComponent selection = serviceProvider.GetService<IComponentSelectionService>()?.
                    SelectComponent(filter, currentlyAssignedComponent);

                if (selection != null)
                {
                    bool instantiate = false;
                    // A component with no instances yet is assigned with instantiate set to true;
                    // otherwise it is false.
                    if (selection.Instances.Count < 1)
                    {
                        instantiate = true;
                    }

                    var check = ComponentAssignmentUtilities.CompAssignmentErrorMessage(selection, networks);
                    if (check.showWarning)
                    {
                        // Anything but OK aborts before any block changes, including a null result
                        // when no message service exists.
                        var result = serviceProvider.GetService<IMessageService>()
                            ?.ShowMessage(check.message, MessageBoxButton.OKCancel, MessageBoxResult.OK, Lang.CM_WARNING, MessageType.Warning);
                        if (result != MessageBoxResult.OK)
                        {
                            return;
                        }
                    }

                    foreach (var network in networks)
                    {
                        network.AssignComponent(selection, instantiate);
                        // After each assignment, any port whose component name is empty gets a
                        // name from FindAvailableNameForPortComponent.
                        foreach (var port in network.Ports)
                        {
                            if (port.ComponentInstance.Component.Name == "")
                            {
                                port.ComponentInstance.Component.Name = ComponentAssignmentUtilities.FindAvailableNameForPortComponent(port.ComponentInstance.Component);
                            }
                        }
                    }
                }
            }
        }

        private bool OnAssociateCommand_CanExecute()
        {
            // Also true when Values is empty, because All over an empty sequence returns true.
            return this.TypedValues.All(x => x.NetworkElement is SimNetworkBlock);
        }

        /// <summary>
        /// Removes the association of the selected Blocks with all associated components
        /// </summary>
        private void OnDisassociateCommand()
        {
            if (!this.OnDisassociateCommand_CanExecute()) return;

            // Removal is delegated to each entry's own DisassociateComponentCommand.
            foreach (var component in this.Components)
            {
                component.DisassociateComponentCommand.Execute(null);
            }
        }

        private bool OnDisassociateCommand_CanExecute()
        {
            // Disabled while no entry is shown, so a set of elements without any component cannot
            // trigger a removal.
            return this.Components != null &&
                   this.Components.Any() &&
                   this.TypedValues.All(x => x.NetworkElement is SimNetworkBlock);
        }
        #endregion
    }
}
