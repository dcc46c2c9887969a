/*
 * Handles dragging components within the component list and copying or moving components,
 * parameters and calculations under a target component, along with a few context-menu, slot and
 * dispose helpers. Drop checks write access through AcceptsDrop, picks a preferred slot for each
 * component and passes both lists to CopyOrMoveComponent. That method drops components nested
 * under other selected ones, lets the user confirm how move problems are solved, then reparents or
 * clones each component. Each copy or move routine records source-to-result pairs in a dictionary,
 * deselects the sources on copy, and finally expands each result's ancestors and selects it.
 */
using ComponentBuilder.ViewNEW.Components.Calculations;
using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.DeleteDialog;
using ComponentBuilder.ViewNEW.Components.Parameters;
using ComponentBuilder.ViewNEW.MainWindowContent;
using Newtonsoft.Json.Linq;
using SIMULTAN;
using SIMULTAN.Data;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.FlowNetworks;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.DataMapping;
using SIMULTAN.Exceptions;
using SIMULTAN.Serializer.SimGeo;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Controls.Windows;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components
{
    public partial class ComponentListVM : BaseDockWidgetVM
    {
        /// <summary>
        /// Returns the components without those that have an ancestor which is also contained in the list
        /// </summary>
        /// <param name="components"></param>
        /// <returns></returns>
        private List<SimComponent> GetWithoutChildren(IEnumerable<SimComponent> components)
        {
            // Works on a copy, so the caller's sequence is never changed; entries are then removed
            // from the copy in place.
            var result = components.ToList();

            for (int i = 0; i < result.Count; i++)
            {
                var comp = result[i];
                // The last entry of the data hierarchy is taken to be the component itself and
                // removed below, so what remains are its ancestors.
                var hierarchy = GetDataHierarchy(comp);
                //The component itself should not be included
                hierarchy.RemoveAt(hierarchy.Count - 1);

                // Compares against the shrinking result list. For example, with A parent of B
                // parent of C, input [A,B,C] leaves A; B and C are removed because A is still
                // present when they are checked. A component listed twice is not removed, because
                // its own entry is not part of its ancestor list.
                if (hierarchy.Any(x => result.Contains(x)))
                {
                    result.RemoveAt(i);
                    // Steps back so the element that moved into index i after the removal is not
                    // skipped.
                    i--;
                }
            }

            return result;
        }



        #region Drag & Drop

        /// <summary>
        /// Can the data be dropped in here?
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public virtual (DragDropEffects validModes, string location) AcceptsDrop(IDataObject data)
        {
            // Both the dragged component and its parent, if it has one, need write access for the
            // current user, because a move changes both. Any data that is not a List<SimComponent>
            // is refused.
            if (data.GetDataPresent(typeof(List<SimComponent>)) &&
                data.GetData(typeof(List<SimComponent>)) is List<SimComponent> components &&
                components.All(x => x.HasAccess(usersManager.CurrentUser, SimComponentAccessPrivilege.Write) &&
                        (x.Parent == null || x.Parent.HasAccess(usersManager.CurrentUser, SimComponentAccessPrivilege.Write))))
            {
                // Both copy and move are offered; the location part of the result is null on every
                // path.
                return (DragDropEffects.Copy | DragDropEffects.Move, null);
            }

            return (DragDropEffects.None, null);
        }

        public virtual void Drop(IDataObject data, DragDropEffects effect)
        {
            // AcceptsDrop is run again, so write access is checked a second time when the drop
            // happens. Effects other than Move or Copy are ignored.
            if (data.GetDataPresent(typeof(List<SimComponent>))
                && (effect == DragDropEffects.Move || effect == DragDropEffects.Copy)
                && this.AcceptsDrop(data).Item1 != DragDropEffects.None
                && data.GetData(typeof(List<SimComponent>)) is List<SimComponent> components)
            {
                // A component that has a parent container keeps its current slot. A root component
                // gets a new slot built from its first slot base with extension "0". Passing null
                // as the target parent makes the result a root component.
                var preferredSlot = components.Select(x => x.ParentContainer != null ? x.ParentContainer.Slot : new SimSlot(x.Slots[0], "0")).ToList();
                this.CopyOrMoveComponent(components, preferredSlot, effect, null);
            }
        }

        /// <summary>
        /// Copies or moves components to a new target parent (null = move to root components)
        /// </summary>
        /// <param name="components">The list of components that are being moved</param>
        /// <param name="preferredSlot">The slots that are preferred for each component (may not be used if the slots are already given)</param>
        /// <param name="effect">move or copy</param>
        /// <param name="targetParent">The new parent of the component</param>
        public void CopyOrMoveComponent(List<SimComponent> components, List<SimSlot> preferredSlot, DragDropEffects effect, ComponentListComponentVM targetParent)
        {
            //Clean components list 
            //  - remove duplicates
            //  - remove all components, above a component whose parent is also selected
            var cleanedComponents = components.ToList();
            // The slot list runs parallel to the component list, so preferredSlot needs one entry
            // per component. Both lists are removed from at the same index below to keep them
            // aligned.
            var cleanedSlots = preferredSlot.ToList();
            for (int i = 0; i < cleanedComponents.Count; i++)
            {
                var comp = cleanedComponents[i];
                var hierarchy = GetDataHierarchy(comp);
                //The component itself should not be included
                hierarchy.RemoveAt(hierarchy.Count - 1);

                if (hierarchy.Any(x => cleanedComponents.Contains(x)))
                {
                    cleanedComponents.RemoveAt(i);
                    cleanedSlots.RemoveAt(i);
                    i--;
                }
            }

            //Check if the user wants to keep the target component on error
            MoveComponentDeleteDialogVM vm = null;
            // Defaults to true, so a copy, or a move without problems, goes ahead without showing
            // the dialog.
            bool? result = true;
            if (effect == DragDropEffects.Move)
            {
                // The dialog view model is created only for a move; on copy vm stays null, which
                // is why Solve is called only when effect is Move.
                vm = new MoveComponentDeleteDialogVM(cleanedComponents, targetParent?.Component, this.ServiceProvider, this);
                if (vm.Problems.Count > 0)
                {
                    var window = new DeleteDialogWindow(vm);
                    window.Owner = ServiceProvider.GetService<Window>();
                    // Any result other than true, such as cancel or closing the window, skips the
                    // whole copy or move, so nothing is changed.
                    result = window.ShowWindowDialog();
                }
            }

            //Move or copy
            if (result == true)
            {
                if (effect == DragDropEffects.Move)
                    vm.Problems.ForEach(x => x.Solve());

                // Maps each source to its result: the clone on copy, the same instance on move.
                // Add throws if the same source appears twice.
                Dictionary<SimComponent, SimComponent> addedComponents = new Dictionary<SimComponent, SimComponent>();
                for (int i = 0; i < cleanedComponents.Count; i++)
                {
                    var sourceComponent = cleanedComponents[i];
                    SimComponent newComponent = null;
                    bool nameExists = false;

                    if (effect == DragDropEffects.Copy)
                    {
                        // A copy is created for every source component whether or not a target
                        // parent is given.
                        newComponent = new SimComponent(sourceComponent);
                        if (targetParent != null)
                        {
                            // The name check runs before the clone is added, so the clone does not
                            // count as a collision with itself.
                            nameExists = targetParent.Component.Components.Any(x => x.Component != null && x.Component.Name == sourceComponent.Name);

                            var targetTaxonomyEntry = cleanedSlots[i];
                            // If the target already has a child in the preferred slot, a free slot
                            // is requested for the same taxonomy entry using the "{0}" extension
                            // format; otherwise a new SimSlot is built from the preferred slot.
                            if (targetParent.Component.Components.Any(x => x.Slot == targetTaxonomyEntry))
                                targetTaxonomyEntry = targetParent.Component.Components.FindAvailableSlot(targetTaxonomyEntry.SlotBase.Target, "{0}");
                            else
                                targetTaxonomyEntry = new SimSlot(targetTaxonomyEntry);

                            targetParent.Component.Components.Add(new SimChildComponentEntry(targetTaxonomyEntry, newComponent));
                        }
                        else
                        {
                            // Without a target parent the copy becomes a root component, so names
                            // are compared against the root list.
                            nameExists = RootComponents.Any(x => x.Name == sourceComponent.Name);
                            Factory.Add(newComponent);
                        }

                        if (newComponent != null)
                        {
                            addedComponents.Add(sourceComponent, newComponent);

                            if (nameExists)
                            {
                                // The predicate checks candidate names against the same scope the
                                // copy was added to: the target's children, or the root
                                // components.
                                newComponent.Name = newComponent.Name.FindCopyName(name =>
                                {
                                    if (targetParent != null)
                                        return targetParent.Component.Components.Any(x => x.Component != null && x.Component.Name == name);
                                    else
                                        return RootComponents.Any(x => x.Name == name);
                                },
                                Lang.SIM_GENERAL_COPY_NAME_FORMAT, Lang.SIM_GENERAL_COPY_NAME_COLLISITON_FORMAT);
                            }
                        }
                        else
                        {
                            //Something went wrong
                            var messageService = ServiceProvider.GetService<IMessageService>();
                            if (messageService != null)
                                messageService.ShowMessage(Lang.CM_MOVE_COMPONENT_FAILED, Lang.CM_MOVE_COMPONENT_FAILED);
                            // Returns right away, so components already copied in earlier
                            // iterations stay where they were added.
                            return;
                        }

                        //Deselect components
                        addedComponents.Select(x => this.GetVM(x.Key)).Where(x => x != null).ForEach(x => x.IsSelected = false);
                    }
                    else if (effect == DragDropEffects.Move)
                    {
                        // The old container is kept so the component can be detached from its
                        // former parent after it has been added to the new one.
                        SimChildComponentEntry sourceContainer = sourceComponent.ParentContainer;
                        // Reparenting happens only when the parent changes. A drop onto the same
                        // parent, or root to root where both sides are null, only records the
                        // component for selection.
                        if (sourceContainer?.Parent != targetParent?.Component)
                        {
                            if (targetParent != null)
                            {
                                var targetTaxonomyEntry = cleanedSlots[i];
                                if (targetParent.Component.Components.Any(x => x.Slot == targetTaxonomyEntry))
                                    targetTaxonomyEntry = targetParent.Component.Components.FindAvailableSlot(targetTaxonomyEntry.SlotBase.Target, "{0}");
                                else
                                    targetTaxonomyEntry = new SimSlot(targetTaxonomyEntry);

                                // The component is added under the target before its old container
                                // is removed at the next step.
                                targetParent.Component.Components.Add(new SimChildComponentEntry(targetTaxonomyEntry, sourceComponent));
                            }
                            else
                                Factory.Add(sourceComponent);

                            // Removal only applies when the component had a parent container; root
                            // components have none here.
                            if (sourceContainer != null && sourceContainer.Parent != null)
                                sourceContainer.Parent.Components.Remove(sourceContainer);
                        }
                        // Recorded even when no reparenting happened, so the component is still
                        // expanded to and selected.
                        addedComponents.Add(sourceComponent, sourceComponent);
                    }
                }

                //Expand, and select all moved components
                foreach (var comp in addedComponents.Values)
                {
                    // The view model chain is used as ancestors followed by the item: every entry
                    // but the last is expanded, and the last is selected and scrolled into view.
                    var hierarchy = GetVMHierarchy(comp);
                    for (int i = 0; i < hierarchy.Count - 1; i++)
                    {
                        hierarchy[i].IsExpanded = true;
                    }
                    var compVM = hierarchy[hierarchy.Count - 1];
                    compVM.IsSelected = true;

                    compVM.BringIntoView();
                }
            }
        }

        /// <summary>
        /// targetParent is dereferenced on every path, so it must not be null. Effects other than
        /// Move and Copy change nothing and select nothing.
        /// </summary>
        public void CopyOrMoveParameter(List<SimBaseParameter> parameters, DragDropEffects effect, ComponentListComponentVM targetParent)
        {
            Dictionary<SimBaseParameter, SimBaseParameter> addedParameters = new Dictionary<SimBaseParameter, SimBaseParameter>();

            if (effect == DragDropEffects.Move)
            {
                foreach (var param in parameters)
                {
                    // Parameters already owned by the target are skipped, so they are neither
                    // added again nor reselected.
                    if (param.Component != targetParent.Component)
                    {
                        targetParent.Component.Parameters.Add(param);

                        addedParameters.Add(param, param);
                    }
                }
            }
            else if (effect == DragDropEffects.Copy)
            {
                foreach (var param in parameters)
                {
                    // Only parameters with a plain-text name are checked for collisions; their
                    // text is compared with the display names of the target's parameters before
                    // the clone is added.
                    bool nameExists = !param.NameTaxonomyEntry.HasTaxonomyEntry && targetParent.Component.Parameters.Any(x => x.NameTaxonomyEntry.GetDisplayName() == param.NameTaxonomyEntry.Text);

                    // The copy is attached to the target first and then made writable by setting
                    // AllowedOperations to All.
                    var newParam = param.Clone();
                    targetParent.Component.Parameters.Add(newParam);

                    //by default, clones are readonly, hence we have to enable writing (and don't need to enable reading - its done by default anyway)
                    newParam.AllowedOperations = SimParameterOperations.All;

                    addedParameters.Add(param, newParam);

                    if (nameExists)
                    {
                        // The collision-free name is built from the text and wrapped in a new
                        // SimTaxonomyEntryOrString.
                        newParam.NameTaxonomyEntry = new SimTaxonomyEntryOrString(newParam.NameTaxonomyEntry.Text.FindCopyName(
                            name => targetParent.Component.Parameters.Any(x => x.NameTaxonomyEntry.GetDisplayName() == name),
                            Lang.SIM_GENERAL_COPY_NAME_FORMAT, Lang.SIM_GENERAL_COPY_NAME_COLLISITON_FORMAT));
                    }
                }

                // The source parameters are deselected so that only the new copies stay selected
                // afterwards.
                addedParameters.Select(x => this.GetVM(x.Key)).Where(x => x != null).ForEach(x => x.IsSelected = false);
            }

            //Expand, and select all moved components
            foreach (var param in addedParameters.Values)
            {
                var hierarchy = GetVMHierarchy(param);
                for (int i = 0; i < hierarchy.Count - 1; i++)
                {
                    hierarchy[i].IsExpanded = true;
                }
                var vm = hierarchy[hierarchy.Count - 1];
                vm.IsSelected = true;

                vm.BringIntoView();
            }
        }

        /// <summary>
        /// Follows the same pattern as parameters, but the work is done by CalculationAlgorithms,
        /// and on copy every new calculation is passed through FindCopyName against the target's
        /// calculation names.
        /// </summary>
        public void CopyOrMoveCalculations(List<SimCalculation> calculations, DragDropEffects effect, ComponentListComponentVM targetParent)
        {
            Dictionary<SimCalculation, SimCalculation> addedCalculations = new Dictionary<SimCalculation, SimCalculation>();

            if (effect == DragDropEffects.Move)
            {
                foreach (var calc in calculations)
                {
                    // On move, each calculation is handed to MoveCalculation with the target
                    // component and recorded as its own result.
                    CalculationAlgorithms.MoveCalculation(calc, targetParent.Component);
                    addedCalculations.Add(calc, calc);
                }
            }
            else if (effect == DragDropEffects.Copy)
            {
                foreach (var calc in calculations)
                {
                    // CopyCalculation receives the target component, and the name check that
                    // follows reads the target's Calculations.
                    var newCalc = CalculationAlgorithms.CopyCalculation(calc, targetParent.Component);
                    newCalc.Name = newCalc.Name.FindCopyName(x => targetParent.Component.Calculations.Any(o => o.Name == x),
                        Lang.SIM_GENERAL_COPY_NAME_FORMAT, Lang.SIM_GENERAL_COPY_NAME_COLLISITON_FORMAT);

                    addedCalculations.Add(calc, newCalc);
                }

                addedCalculations.Select(x => this.GetVM(x.Key)).Where(x => x != null).ForEach(x => x.IsSelected = false);
            }

            //Expand, and select all moved components
            foreach (var param in addedCalculations.Values)
            {
                var hierarchy = GetVMHierarchy(param);
                for (int i = 0; i < hierarchy.Count - 1; i++)
                {
                    hierarchy[i].IsExpanded = true;
                }
                var vm = hierarchy[hierarchy.Count - 1];
                vm.IsSelected = true;

                vm.BringIntoView();
            }
        }

        #endregion

        #region Context Menu

        /// <summary>
        /// Adds each selected component to the user list's roots, skipping those already there so
        /// no component is listed twice.
        /// </summary>
        internal void AddComponentsToUserComponentList(SimUserComponentList ucl)
        {
            foreach (ComponentListComponentVM comp in this.SelectedComponents)
            {
                if (!ucl.RootComponents.Contains(comp.Component))
                {
                    ucl.RootComponents.Add(comp.Component);
                }
            }
        }



        #endregion

        #region Slot Handling


        /// <summary>
        /// Returns the taxonomy entry associated with the local key.
        /// This requests information from the Taxonomie Iterators
        /// </summary>
        /// <param name="key">The key of the default value (can be found in the SimDefaultSlotKeys class)</param>
        /// <returns></returns>
        private SimTaxonomyEntry GetDefaultSlotTaxonomyEntry(string key)
        {
            // Looks up the key in the taxonomies of all project data managers of the current
            // project.
            return SimDefaultSlotKeys.GetDefaultSlot(Project.AllProjectDataManagers.Taxonomies, key);
        }
        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // Event handlers are unsubscribed only on the first dispose and only while the main
            // window is not closing; base.Dispose runs in every case.
            if (!base.IsDisposed && !MainWindowVM.IsClosing)
            {
                mainWindowVM.ProjectChanged -= MainWindowVM_ProjectChanged;
                Factory.ProjectData.NetworkManager.NetworkDeleted -= NetworkManager_NetworkDeleted;
                Factory.ProjectData.AssetManager.ResourcePropertyChanged -= AssetManager_ResourcePropertyChanged;
                Factory.ProjectData.AssetManager.ResourceDeleted -= AssetManager_ResourceDeleted;
                Factory.ParameterPropertyChanged -= Factory_ParameterPropertyChanged;
                Factory.ProjectData.Taxonomies.TaxonomyEntryPropertyChanged -= Taxonomies_TaxonomyEntryPropertyChanged;

                // Handlers on components, the root collection and selected components are unhooked
                // only when the list is not read-only.
                if (!this.IsReadOnlyList)
                {
                    foreach (var comp in this.Components)
                    {
                        comp.Component.PropertyChanged -= Component_PropertyChanged;
                    }
                    // The root collection handler is removed only when RootComponents raises
                    // collection-change notifications.
                    if (RootComponents is System.Collections.Specialized.INotifyCollectionChanged rootCollection) rootCollection.CollectionChanged -= Components_CollectionChanged;
                    foreach (var comp in SelectedComponents)
                    {
                        comp.Component.PropertyChanged -= SelectedComponent_PropertyChanged;
                    }
                }
                // Child view models are disposed after the component handlers above have been
                // removed.
                this.Components.ForEach(x => x.Dispose());

                Project.AllProjectDataManagers.UserComponentLists.CollectionChanged -= UserComponentListRecord_CollectionChanged;
                // Each data mapping tool's rules have their mapping handler removed before the
                // tool collection handler itself.
                foreach (var tool in Project.AllProjectDataManagers.DataMappingTools)
                    tool.Rules.MappingChanged -= Rules_MappingChanged;
                Project.AllProjectDataManagers.DataMappingTools.CollectionChanged -= DataMappingTools_CollectionChanged;
            }

            base.Dispose(disposing);
        }
        #endregion

        internal void OnListContextMenuOpening(object sender, FastTreeView.TreeViewContextEventArgs e)
        {
            // Forwards the tree view's context-menu event to this view model's subscribers; with
            // none attached it does nothing.
            TreeViewContextMenuOpening?.Invoke(sender, e);
        }
    }
}
