using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ComponentBuilder.ViewNEW.Components.Components;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.Components;
using ComponentBuilder.ViewNEW.Components.Calculations;
using ComponentBuilder.ViewNEW.Components.Parameters;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Utils.Collections;
using SIMULTAN.DataMapping;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;

namespace ComponentBuilder.ViewNEW.Components
{
    /// <summary>
    /// View Model to display a List of Components
    /// </summary>
    public partial class ComponentListVM : BaseDockWidgetVM
    {
        /// <summary>
        /// Called when the user component lists change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserComponentListRecord_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var newItem in e.NewItems)
                    {
                        UserComponentLists.Add(new ContextUserComponentListVM((SimUserComponentList)newItem, this));
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var ucl in e.OldItems)
                    {
                        // Removes only the first VM that wraps the list, which assumes at most one
                        // VM per user list.
                        UserComponentLists.RemoveFirst((x => x.UserComponentList == (SimUserComponentList)ucl));
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Clearing does not dispose the removed VMs. The data mapping handler below
                    // does dispose its own.
                    UserComponentLists.Clear();
                    break;
                default:
                    // Replace and Move are not handled and throw.
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Called when the collection of components changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Components_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Read-only lists are built once and never subscribe, so this event arriving here
            // means a subscription went wrong.
            if (IsReadOnlyList) throw new NotSupportedException("Readonly Lists may not listen to updates");

            List<ComponentListComponentVM> affectedVMs = new List<ComponentListComponentVM>();

            // Without a project no VMs exist, so collection changes are ignored.
            if (HasProject)
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (var newItem in e.NewItems)
                        {
                            SimComponent component = newItem as SimComponent;
                            // Components the current user may not read get no VM and no
                            // PropertyChanged subscription. They are still unsubscribed on Remove,
                            // and removing a handler that was never added does nothing.
                            if (component != null && component.HasAccess(this.usersManager.CurrentUser, SimComponentAccessPrivilege.Read))
                            {
                                // VMs are created with a null parent and are only linked to their
                                // slot group by UpdateSlots.
                                var vm = this.VMFromComponent(component);
                                affectedVMs.Add(vm);

                                //Listen for changes to the slots of the component (currently, all other changes can only be done by the system)
                                component.PropertyChanged += Component_PropertyChanged;

                                //Add to collection
                                this.Components.Add(vm);
                            }
                        }

                        //Update Filters
                        UpdateSlots(affectedVMs, NotifyCollectionChangedAction.Add);

                        break;

                    case NotifyCollectionChangedAction.Remove:

                        //Remove from listener to changes in the slots
                        foreach (var old in e.OldItems)
                        {
                            ((SimComponent)old).PropertyChanged -= Component_PropertyChanged;

                            //Remove matching VMs
                            //Note: In some cases, PropertyChanged on the VMs is called AFTER we call PropertyChanged on this (e.g. VM.Dispose()).
                            //      Thus we can't remove the component from the components list inside the vm and have to remove it here.

                            Components.RemoveWhere(x => x.Component == ((SimComponent)old), (x) => { x.Dispose(); affectedVMs.Add(x); });
                        }

                        //Update Filters
                        UpdateSlots(affectedVMs, NotifyCollectionChangedAction.Remove);
                        break;

                    case NotifyCollectionChangedAction.Reset:
                        //Dispose all VMs
                        this.Components.ForEach(x => x.Dispose());
                        // Clear runs after every VM has been disposed, so no disposed VM stays
                        // reachable through Components.
                        this.Components.Clear();

                        //Update Filters
                        UpdateSlots();

                        break;

                    default:
                        throw new NotSupportedException("Operation not supported");

                }
            }
        }

        /// <summary>
        /// Called when components of the SimComponent change. We need to update our Slots
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Component_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsReadOnlyList) throw new NotSupportedException("Readonly Lists may not listen to updates");

            // Only a change to Slots moves a component between groups. Other property changes do
            // not affect the grouping.
            if (e.PropertyName == nameof(SimComponent.Slots))
                UpdateSlots();
        }

        /// <summary>
        /// Updates the slot collection
        /// </summary>
        protected void UpdateSlots()
        {
            // UpdateSlots rebuilds every slot group from scratch, so any per-group UI state that
            // should survive has to be copied over from the previous collection by taxonomy entry.
            var oldSlots = Slots;
            // Groups by the taxonomy entry itself rather than by the slot, so components in
            // different SimSlot instances with the same slot base end up in one group.
            Slots = Components.GroupBy(x =>
                {
                    var vmSlot = x.Slot as SimTaxonomyEntryReference;
                    if (vmSlot != null)
                        return vmSlot.Target;

                    object slot = x.Slot;
                    if (slot is SimSlot)
                    {
                        var simSlot = (SimSlot)slot;
                        return simSlot.SlotBase.Target;
                    }

                    // A component VM whose Slot is neither a taxonomy entry reference nor a
                    // SimSlot cannot be grouped, and the whole rebuild fails.
                    throw new NotSupportedException("The Slot may only contain SimSlot or SimSlotBase instances");
                })
            .Select(x =>
                {
                    //Keep the IsExpanded flag
                    bool isVisible = false;
                    var slotTaxEntry = x.Key;
                    // Matches old groups by taxonomy entry reference. An entry that is replaced by
                    // a new instance with the same meaning loses its expanded state.
                    var oldVM = oldSlots.FirstOrDefault(oX => oX.TaxonomyEntry == slotTaxEntry);
                    if (oldVM != null)
                        isVisible = oldVM.IsExpanded;

                    return new ComponentListSlotVM(
                        slotTaxEntry,
                        x.ToObservableCollection(),
                        this,
                        ServiceProvider)
                    { IsExpanded = isVisible };
                })

            .ToObservableCollection();

            //Dispose old vms
            oldSlots.ForEach(x => x.Dispose());

            //Add filter predicate
            ListCollectionView view = (CollectionViewSource.GetDefaultView(Slots) as ListCollectionView);
            // The sort and the filter are attached to the default view of the new collection. That
            // view is created fresh for each rebuild, so they have to be added again every time.
            view.SortDescriptions.Add(new SortDescription(nameof(ComponentListSlotVM.Name), ListSortDirection.Ascending));
            view.Filter = new Predicate<object>(ViewFilter);
            SlotsView = view;
        }

        /// <summary>
        /// Updates the <see cref="Slots"/> collection 
        /// </summary>
        /// <param name="sources">The sources containing the affected slots</param>
        /// <param name="action">The action. This may either be <see cref="NotifyCollectionChangedAction.Add"/> or <see cref="NotifyCollectionChangedAction.Remove"/></param>
        /// <exception cref="System.NotSupportedException">All other arguments than Add and remove are not supported</exception>
        private void UpdateSlots(IEnumerable<ComponentListComponentVM> sources, NotifyCollectionChangedAction action)
        {
            switch (action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var toAdd in sources)
                    {
                        // Takes only the first slot of the component's Slots, so this throws if a
                        // readable component arrives with no slots.
                        var slotTax = toAdd.Component.Slots[0].Target;
                        var listSlotVM = Slots.FirstOrDefault(x => x.TaxonomyEntry == slotTax);
                        if (listSlotVM == null)
                        {
                            // A new group is created here with the component already in it, but
                            // ParentVM is not set. Only components added to an existing group get
                            // ParentVM assigned below.
                            listSlotVM = new ComponentListSlotVM(slotTax, new ObservableCollection<ComponentListComponentVM>() { toAdd }, this, this.ServiceProvider);
                            Slots.Add(listSlotVM);
                        }
                        else
                        {
                            // Guards against adding the same VM twice when a group already holds
                            // it.
                            if (!listSlotVM.Components.Contains(toAdd))
                            {
                                listSlotVM.Components.Add(toAdd);
                                toAdd.ParentVM = listSlotVM;
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (var toRemove in sources)
                    {
                        //The SimSlot of the respective VM will not change hence this is called after removal from Component.Slots
                        SimTaxonomyEntry slotTax = null;

                        // The slot is read from the VM instead of the component, because by the
                        // time of a Remove the component may already have left its collection and
                        // changed its slots.
                        var vmSlot = toRemove.Slot as SimTaxonomyEntryReference;
                        if (vmSlot != null)
                            slotTax = vmSlot.Target;
                        else
                        {
                            object slot = toRemove.Slot;
                            if (slot is SimSlot)
                            {
                                var simSlot = (SimSlot)slot;
                                slotTax = simSlot.SlotBase.Target;
                            }
                            else
                                throw new NotSupportedException("The Slot may only contain SimSlot or SimSlotBase instances");
                        }

                        var listSlotVM = Slots.FirstOrDefault(x => x.TaxonomyEntry == slotTax);
                        if (listSlotVM != null)
                        {
                            listSlotVM.Components.Remove(toRemove);
                            toRemove.ParentVM = null;

                            // A group that becomes empty is removed, so no empty slot category
                            // stays in the list after the last of its components is removed.
                            if (listSlotVM.ComponentCount == 0)
                                Slots.Remove(listSlotVM);
                        }
                    }
                    break;

                default:
                    // Reset and Replace are handled by the parameterless UpdateSlots, which
                    // rebuilds all groups.
                    throw new NotSupportedException("Operation not supported. Use UpdateSlots() instead");

            }
        }

        /// <summary>
        /// Creates a VM from the specified component
        /// </summary>
        /// <param name="component">The component</param>
        /// <returns>The VM</returns>
        private ComponentListComponentVM VMFromComponent(SimComponent component)
        {
            return new ComponentListComponentVM(component, this, null, this.Project.AllProjectDataManagers, this.ServiceProvider);
        }

        /// <summary>
        /// Called when the list of data mapping tools changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataMappingTools_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var newItem in e.NewItems)
                    {
                        DataMappingTools.Add(new ContextDataMappingToolVM((SimDataMappingTool)newItem));
                        // Listen for mapping changes of the new tool
                        ((SimDataMappingTool)newItem).Rules.MappingChanged += Rules_MappingChanged;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var ucl in e.OldItems)
                    {
                        ((SimDataMappingTool)ucl).Rules.MappingChanged -= Rules_MappingChanged;

                        // The VM is disposed only if one was found, so a tool that has no VM is
                        // skipped without an error.
                        if (DataMappingTools.RemoveFirst((x => x.Tool == (SimDataMappingTool)ucl), out ContextDataMappingToolVM removed))
                            removed.Dispose();
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Unsubscribes using the tools held by the VMs, because a Reset event carries
                    // no OldItems.
                    foreach (var tool in DataMappingTools)
                    {
                        // Stop listening for mapping changes
                        tool.Tool.Rules.MappingChanged -= Rules_MappingChanged;
                    }

                    DataMappingTools.ForEach(x => x.Dispose());
                    DataMappingTools.Clear();
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Gets the mapping lookup dictionary
        /// </summary>
        internal MultiDictionary<SimComponent, ISimDataMappingRuleBase> MappingLookup { get; private set; }

        /// <summary>
        /// Rebuilds the whole lookup from every tool in the project, not only the sender, so the
        /// result never depends on which tool raised the event.
        /// </summary>
        private void Rules_MappingChanged(object sender, EventArgs e)
        {
            var mappingLookup = new MultiDictionary<SimComponent, ISimDataMappingRuleBase>();

            foreach (var tool in this.Project.AllProjectDataManagers.DataMappingTools)
            {
                foreach (var mapping in tool.Rules.Mappings)
                {
                    foreach (var comp in mapping.Value)
                        mappingLookup.Add(comp, mapping.Key);
                }
            }

            // The lookup is built completely before it is assigned, so component VMs never see a
            // half-filled dictionary.
            this.MappingLookup = mappingLookup;

            // Notifies every top-level VM after the assignment so it reads the new lookup.
            Components.ForEach(x => x.NotifyMappingChanged());
        }
      
        /// <summary>
        /// Gets a hierarchy of ancestral ViewModels for the target component
        /// </summary>
        /// <param name="target">The component to search for</param>
        /// <returns>The hierarchy of ancestral ViewModels in this list.
        /// The first element is the root node.
        /// </returns>
        public List<BaseComponentListVM> GetVMHierarchy(SimComponent target)
        {
            var dataHierarchy = this.GetDataHierarchy(target);
            var vmHierarchy = new List<BaseComponentListVM>();

            //Search top level
            ComponentListComponentVM prevVM = null;
            int prevIdx = 0;
            // Walks from the root downwards and stops at the first ancestor that is a top-level VM
            // here. For example, with a hierarchy [A, B, C] where only B is listed, B becomes the
            // start and the search continues from C.
            for (int i = 0; i < dataHierarchy.Count && prevVM == null; i++)
            {
                prevVM = this.Components.FirstOrDefault(x => x != null && x.Component == dataHierarchy[i]);
                prevIdx = i;
            }
            if (prevVM == null)
                return null;

            //Add Slot VM
            var selSlotEntry = prevVM.Slot as SimTaxonomyEntryReference;
            // Uses the same rule as UpdateSlots to find the group key, so the group found here is
            // the one that holds prevVM.
            SimTaxonomyEntry compareEntry = selSlotEntry != null ? selSlotEntry.Target : ((SimSlot)prevVM.Slot).SlotBase.Target;
            var slotVM = this.Slots.FirstOrDefault(x => x.TaxonomyEntry == compareEntry);
            // A top-level VM that has no slot group means Components and Slots have fallen out of
            // step.
            if (slotVM == null)
                throw new Exception("Invalid hierarchy");

            vmHierarchy.Add(slotVM);

            //Add VM for component
            vmHierarchy.Add(prevVM);

            //Search for the remaining parts of the tree
            for (int i = prevIdx + 1; i < dataHierarchy.Count; i++)
            {
                // Every step below the first match has to be a child component VM. If any step is
                // missing, null is returned and not a partial path.
                var newVM = (ComponentListComponentVM)prevVM.ChildrenCollection.FirstOrDefault(x => x is ComponentListComponentVM && ((ComponentListComponentVM)x).Component == dataHierarchy[i]);
                if (newVM == null)
                    return null;

                vmHierarchy.Add(newVM);

                prevVM = newVM;
            }

            return vmHierarchy;
        }

        /// <summary>
        /// Gets a hierarchy of ancestral ViewModels for the target parameter
        /// </summary>
        /// <param name="parameter">The parameter to search for</param>
        /// <returns>The hierarchy of ancestral ViewModels in this list.
        /// The first element is the root node.
        /// </returns>
        public List<BaseComponentListVM> GetVMHierarchy(SimBaseParameter parameter)
        {
            var vm = this.GetVMHierarchy(parameter.Component);
            if (vm == null)
                return null;

            // The last entry is the component itself, so its children are searched for the
            // parameter.
            var parent = vm[vm.Count - 1] as ComponentListComponentVM;
            if (parent != null)
            {
                var child = parent.ChildrenCollection.FirstOrDefault(x => x is BaseComponentListParameterVM && ((BaseComponentListParameterVM)x).Parameter == parameter);
                // The component VM was found but the parameter is not among its children, so the
                // tree is inconsistent with the data.
                if (child == null)
                    throw new Exception("Invalid hierarchy");

                vm.Add(child);
            }
            else
                throw new Exception("Invalid hierarchy");

            return vm;
        }

        /// <summary>
        /// Gets a hierarchy of ancestral ViewModels for the target calculation
        /// </summary>
        /// <param name="calculation">The calculation to search for</param>
        /// <returns>The hierarchy of ancestral ViewModels in this list.
        /// The first element is the root node.
        /// </returns>
        public List<BaseComponentListVM> GetVMHierarchy(SimCalculation calculation)
        {
            var vm = this.GetVMHierarchy(calculation.Component);
            if (vm == null)
                return null;

            var parent = vm[vm.Count - 1] as ComponentListComponentVM;
            if (parent != null)
            {
                var child = parent.ChildrenCollection.FirstOrDefault(x => x is ComponentListCalculationVM && ((ComponentListCalculationVM)x).Calculation == calculation);
                if (child == null)
                    throw new Exception("Invalid hierarchy");

                vm.Add(child);
            }
            else
                throw new Exception("Invalid hierarchy");

            return vm;
        }

        /// <summary>
        /// Gets a hierarchy of ancestral ViewModels for the specified VM
        /// </summary>
        /// <param name="vm">The vm to search for</param>
        /// <returns>The hierarchy of ancestral ViewModels in this list.
        /// The first element is the root node.
        /// </returns>
        public List<BaseComponentListVM> GetVMHierarchy(BaseComponentListVM vm)
        {
            List<BaseComponentListVM> result = new List<BaseComponentListVM>() { vm };

            BaseComponentListVM targetComponent = vm;
            // Follows the VM Parent links only, so the result starts at whatever VM has no parent.
            while (targetComponent.Parent != null)
            {
                targetComponent = targetComponent.Parent;
                result.Add(targetComponent);
            }

            result.Reverse();
            return result;
        }

        /// <summary>
        /// Gets a hierarchy of ancestral data items for the target component
        /// </summary>
        /// <param name="target">The target component</param>
        /// <returns>The hierarchy of ancestral components.
        /// The first element is the root node.
        /// </returns>
        private List<SimComponent> GetDataHierarchy(SimComponent target)
        {
            List<SimComponent> result = new List<SimComponent>() { target };

            var targetComponent = target;
            // Walks the Parent chain up to the root, then reverses it so the root comes first. For
            // example, C under B under A gives [A, B, C].
            while (targetComponent.Parent != null)
            {
                targetComponent = targetComponent.Parent;
                result.Add(targetComponent);
            }

            result.Reverse();
            return result;
        }

        /// <summary>
        /// Try get the target ViewModel
        /// </summary>
        /// <param name="target">The target component</param>
        /// <returns>The ViewModel. Null if none exists</returns>
        public BaseComponentListVM GetVM(SimComponent target)
        {
            // Searches each top-level VM tree depth-first and returns the first match.
            foreach (var curVM in this.Components)
            {
                var res = GetVM(target, curVM);
                if (res != null)
                    return res;
            }
            return null;
        }

        /// <summary>
        /// Try get the target ViewModel
        /// </summary>
        /// <param name="target">The target component</param>
        /// <param name="root">The root node to start the search</param>
        /// <returns>The ViewModel. Null if none exists</returns>
        private BaseComponentListVM GetVM(SimComponent target, ComponentListComponentVM root)
        {
            //Test Root
            if (root.Component == target)
                return root;

            //Recursive search
            foreach (var child in root.ChildrenCollection.Where(x => x is ComponentListComponentVM))
            {
                var res = GetVM(target, (ComponentListComponentVM)child);
                if (res != null)
                    return res;
            }

            //Not found
            return null;
        }

        /// <summary>
        /// Gets the VM of a parameter within a component. This method searches for the component VM and queries all parameters of the component to find the correct VM
        /// </summary>
        /// <param name="target">The target we want to get the VM for</param>
        /// <param name="slot">The parameters entry</param>
        /// <param name="allowedTypes">
        /// A list of allowed types of the target VM (to help narrow it down). If null, all types are allowed
        /// </param>
        /// <returns>The VM for the specified parameter, null if none exists</returns>
        public BaseComponentListVM GetVM(SimComponent target, SimSlot slot, List<Type> allowedTypes = null)
        {
            // A null return from GetVM, or a VM that is not a component VM, both end in null.
            if (GetVM(target) is ComponentListComponentVM vmComponent)
            {
                //Find matching child
                foreach (var child in vmComponent.ChildrenCollection)
                {
                    Type childType = child.GetType();
                    // Only children of the listed exact types are checked. Subclasses of a listed
                    // type do not match.
                    if (allowedTypes == null || allowedTypes.Contains(childType))
                    {
                        //Find matching VM for slot
                        if (ComponentListVM.getVMPredicates.TryGetValue(childType, out var pred))
                        {
                            if (pred((child, slot)))
                                return child;
                        }
                        else
                            throw new NotSupportedException("Unsupported type");
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the VM for the target calculation
        /// </summary>
        /// <param name="calculation">The target calculation to get the VM for</param>
        /// <returns>The VM</returns>
        public ComponentListCalculationVM GetVM(SimCalculation calculation)
        {
            if (GetVM(calculation.Component) is ComponentListComponentVM vmComponent)
            {
                // The cast is safe because FirstOrDefault only returns a
                // ComponentListCalculationVM or null.
                return (ComponentListCalculationVM)vmComponent.ChildrenCollection
                    .FirstOrDefault(x => x is ComponentListCalculationVM && ((ComponentListCalculationVM)x).Calculation == calculation);
            }

            return null;
        }

        /// <summary>
        /// Gets the VM for the target parameter
        /// </summary>
        /// <param name="parameter">The target parameter to get the VM for</param>
        /// <returns>The VM</returns>
        public BaseComponentListParameterVM GetVM(SimBaseParameter parameter)
        {
            if (GetVM(parameter.Component) is ComponentListComponentVM vmComponent)
            {
                return (BaseComponentListParameterVM)vmComponent.ChildrenCollection
                    .FirstOrDefault(x => x is BaseComponentListParameterVM && ((BaseComponentListParameterVM)x).Parameter == parameter);
            }

            return null;
        }

        /// <summary>
        /// Gets the VM for the target parameter
        /// </summary>
        /// <param name="parameter">The target parameter to get the VM for</param>
        /// <returns>The VM</returns>
        public T GetVM<T>(SimBaseParameter parameter) where T : BaseComponentListParameterVM
        {
            if (GetVM(parameter.Component) is ComponentListComponentVM vmComponent)
            {
                return (T)vmComponent.ChildrenCollection
                    .FirstOrDefault(x => x is T && ((BaseComponentListParameterVM)(T)x).Parameter == parameter);
            }

            return null;
        }
    }
}
