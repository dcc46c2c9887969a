/*
 * Implements the command handlers and their can-execute checks for a component tree list view
 * model: copy, cut, paste, supervise, publish, delete, and adding components, placeholders and
 * calculations. Copy and cut put the current selection into the shared ICopyPasteService, with the
 * item names on the system clipboard. Paste reads that service back and hands components,
 * parameters and calculations to the CopyOrMove helpers against a target component. The
 * can-execute checks combine the read-only flag, project presence, selection counts and the
 * current user's access rights. Each add command creates the model object, then looks up its view
 * model, expands the parent, selects it and scrolls it into view.
 */
using ComponentBuilder.ViewNEW.Components.Calculations;
using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.DeleteDialog;
using ComponentBuilder.ViewNEW.Components.Parameters;
using SIMULTAN;
using SIMULTAN.Data.Users;
using SIMULTAN.Data.Components;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SIMULTAN.Data.Taxonomy;

namespace ComponentBuilder.ViewNEW.Components
{
    public partial class ComponentListVM
    {
        /// <summary>
        /// Returns false when no user is logged in; otherwise every selected component's local
        /// access entry for the user's role must contain the flag. An empty selection passes
        /// because All is true on empty input, so callers also check that the count is above zero.
        /// </summary>
        private bool SelectionHasPermission(SimComponentAccessPrivilege type)
        {
            var cur_user = this.usersManager.CurrentUser;
            if (cur_user == null)
                return false;

            return this.SelectedComponents.All(x =>
            {
                // HasFlag is true only when every bit of the requested privilege is set in the
                // role's access value.
                return x.Component.AccessLocal[cur_user.Role].Access.HasFlag(type);
            });
        }
        /// <summary>
        /// Paste availability depends on what the copy/paste service holds, so the paste command is
        /// told to re-query its can-execute state right after the service is filled.
        /// </summary>
        private void OnCopyCommand()
        {
            PopulateICopyPasteService(CopyCutType.Copy);
            PasteCommand.RaiseExecuteChanged();
        }
        /// <summary>
        /// Every selected component, parameter and calculation needs Write access; a calculation is
        /// checked through the component that owns it.
        /// </summary>
        private bool OnCopyCommand_CanExecute()
        {
            return this.SelectedComponents.All(c => c.Component.HasAccess(this.usersManager.CurrentUser, SimComponentAccessPrivilege.Write)) &&
                this.SelectedParameters.All(r => r.Parameter.HasAccess(this.usersManager.CurrentUser, SimComponentAccessPrivilege.Write)) &&
                this.SelectedCalculations.All(r => r.Calculation.Component.HasAccess(this.usersManager.CurrentUser, SimComponentAccessPrivilege.Write));
        }

        /// <summary>
        /// Only one kind of item is transferred, in the order parameters, then components, then
        /// calculations. A mixed selection therefore sends only the first non-empty kind. The
        /// clipboard receives just the names as a string array, while the service keeps the view
        /// models themselves. With nothing selected, nothing is written and the service keeps its
        /// earlier content.
        /// </summary>
        private void PopulateICopyPasteService(CopyCutType operationType)
        {
            var svc = ServiceProvider.GetService<ICopyPasteService>();

            if (this.SelectedParameters.Any())
            {
                Clipboard.SetDataObject(this.SelectedParameters.Select(x => x.Name).ToArray());
                svc.SetData(operationType, this.SelectedParameters.Cast<object>());
            }
            else if (this.SelectedComponents.Any())
            {
                Clipboard.SetDataObject(this.SelectedComponents.Select(x => x.Name).ToArray());
                svc.SetData(operationType, this.SelectedComponents.Cast<object>());
            }
            else if (this.SelectedCalculations.Any())
            {
                Clipboard.SetDataObject(this.SelectedCalculations.Select(x => x.Name).ToArray());
                svc.SetData(operationType, this.SelectedCalculations.Cast<object>());
            }
        }

        private void OnPasteCommand()
        {
            var svc = ServiceProvider.GetService<ICopyPasteService>();
            // Nothing has been copied or cut, or the service was cleared after a cut.
            if (svc.Operation == CopyCutType.None)
                return;

            // The target is the first selected component. Otherwise it is the parent of the first
            // selected object, when that parent is a component view model, so a selected parameter
            // pastes into its owner. If neither applies, the target stays null.
            var target_comp = this.SelectedComponents.FirstOrDefault();
            if (target_comp == null)
                target_comp = (this.SelectedObjects.FirstOrDefault()?.Parent) as ComponentListComponentVM;

            //Paste Components
            var components = svc.DataObject.OfType<ComponentListComponentVM>().Select(x => x.Component).ToList();
            // Components are pasted even when no target was found; in that case a null target is
            // passed to CopyOrMoveComponent.
            if (components.Any())
            {
                // A child component keeps the slot it has in its current parent. A root component
                // gets a new slot built from its first slot taxonomy entry with extension "0",
                // which needs at least one entry in Slots.
                var slots = components.Select(x => x.ParentContainer != null ? x.ParentContainer.Slot : new SimSlot(x.Slots[0], "0")).ToList();
                // A Copy operation maps to DragDropEffects.Copy; any other pending operation, such
                // as Cut, maps to Move.
                CopyOrMoveComponent(components, slots, svc.Operation == CopyCutType.Copy ? DragDropEffects.Copy : DragDropEffects.Move, target_comp);
            }

            // Parameters and calculations can only be placed inside a component, so they are
            // skipped without a target.
            if (target_comp != null)
            {
                //Paste Parameters
                var parameters = svc.DataObject.OfType<BaseComponentListParameterVM>().Select(x => x.Parameter).ToList();
                if (parameters.Any())
                {
                    CopyOrMoveParameter(parameters.Cast<SimBaseParameter>().ToList(),
                        svc.Operation == CopyCutType.Copy ? DragDropEffects.Copy : DragDropEffects.Move,
                        target_comp);
                }

                //Paste Calculations
                var calculations = svc.DataObject.OfType<ComponentListCalculationVM>().Select(x => x.Calculation).ToList();
                if (calculations.Any())
                {
                    CopyOrMoveCalculations(calculations,
                        svc.Operation == CopyCutType.Copy ? DragDropEffects.Copy : DragDropEffects.Move,
                        target_comp);
                }
            }

            // After a cut the service is emptied, so the moved items cannot be pasted a second
            // time. Copied data stays, so it can be pasted repeatedly.
            if (svc.Operation == CopyCutType.Cut)
            {
                svc.Clear();
            }
        }

        /// <summary>
        /// Returns false when the service holds no data. If the data contains any parameter or
        /// calculation, at least one component must be selected. Otherwise, for example when only
        /// components are held, paste is allowed with any selection.
        /// </summary>
        protected virtual bool OnPasteCommand_CanExecute()
        {
            var svc = ServiceProvider.GetService<ICopyPasteService>();

            if (svc.DataObject != null)
            {
                if (svc.DataObject.Any(o => o is BaseComponentListParameterVM || o is ComponentListCalculationVM))
                {
                    if (this.SelectedComponents != null && this.SelectedComponents.Count > 0)
                        return true;
                }
                else return true;
            }
            return false;
        }

        #region Cut
        /// <summary>
        /// Fills the copy/paste service with the selection marked as Cut; the items are moved only
        /// when they are pasted.
        /// </summary>
        private void OnCutCommand()
        {
            PopulateICopyPasteService(CopyCutType.Cut);
        }

        private bool OnCutCommand_CanExecute()
        {
            // In a user component list, components sitting directly under a slot node cannot be
            // cut.
            if (this is UserComponentListVM)
            {
                if (SelectedComponents != null && SelectedComponents.Any(comp => comp.Parent is ComponentListSlotVM))
                    return false;
            }

            // Check if all selected objects have permissions
            return this.SelectedComponents.All(c => c.Component.HasAccess(this.usersManager.CurrentUser, SimComponentAccessPrivilege.Write)) &&
                this.SelectedParameters.All(r => r.Parameter.HasAccess(this.usersManager.CurrentUser, SimComponentAccessPrivilege.Write)) &&
                this.SelectedCalculations.All(r => r.Calculation.Component.HasAccess(this.usersManager.CurrentUser, SimComponentAccessPrivilege.Write));
        }
        #endregion

        #region Supervise
        private void OnSuperviseCommand()
        {
            // The can-execute check is repeated before asking, and Yes is the default button. Only
            // a Yes answer changes anything.
            if (OnSuperviseCommand_CanExecute() && ServiceProvider.GetService<IMessageService>().ShowMessage(Lang.CM_COMPONENT_ASKSUPERVISE, MessageBoxButton.YesNo, MessageBoxResult.Yes, Lang.CM_COMPONENT_ASKSUPERVISE_TITLE, MessageType.Question, null) == MessageBoxResult.Yes)
            {
                SelectedComponents.ForEach(x =>
                {
                    // Stamps the current local time as the supervise time in each selected
                    // component's access entry for the current user's role.
                    x.Component.AccessLocal[this.usersManager.CurrentUser.Role].LastAccessSupervize = DateTime.Now;
                });
            }
            // Focus is requested whether or not the user confirmed.
            RequestFocus?.Invoke(this, EventArgs.Empty);
        }
        private bool OnSuperviseCommand_CanExecute()
        {
            // Requiring equal counts of selected components and selected objects rejects
            // selections that also contain parameters or calculations.
            return !IsReadOnlyList && SelectedComponents.Count > 0 && SelectionHasPermission(SimComponentAccessPrivilege.Supervize) && SelectedComponents.Count == SelectedObjects.Count;
        }
        #endregion

        #region Publish
        private void OnPublishCommand()
        {
            // Same flow as supervise, but the release confirmation defaults to No.
            if (OnPublishCommand_CanExecute() && ServiceProvider.GetService<IMessageService>().ShowMessage(Lang.CM_COMPONENT_ASKRELEASE, MessageBoxButton.YesNo, MessageBoxResult.No, Lang.CM_COMPONENT_ASKRELEASE_TITLE, MessageType.Question, null) == MessageBoxResult.Yes)
            {
                SelectedComponents.ForEach(x =>
                {
                    x.Component.AccessLocal[this.usersManager.CurrentUser.Role].LastAccessRelease = DateTime.Now;
                });
            }
            RequestFocus?.Invoke(this, EventArgs.Empty);
        }
        private bool OnPublishCommand_CanExecute()
        {
            return !IsReadOnlyList && SelectedComponents.Count > 0 && SelectionHasPermission(SimComponentAccessPrivilege.Release) && SelectedComponents.Count == SelectedObjects.Count;
        }
        #endregion

        #region Delete
        protected virtual void OnDeleteCommand()
        {
            // Focus is requested before the check, so it happens even when deletion is not
            // allowed.
            RequestFocus?.Invoke(this, EventArgs.Empty);
            if (OnDeleteCommand_CanExecute())
            {
                // Takes a snapshot of the selection, so later selection changes do not affect the
                // dialog or the delete loop.
                List<BaseComponentListVM> selection = SelectedObjects.ToList();
                DeleteComponentDialogVM dialog = new DeleteComponentDialogVM(selection, ServiceProvider, this.usersManager);

                bool? dialog_result = true;
                // The dialog window is shown only when problems were found; otherwise the result
                // stays true and deletion proceeds without asking.
                if (dialog.Problems.Count > 0)
                {
                    var dialog_view = new DeleteDialogWindow(dialog) { Owner = ServiceProvider.GetService<Window>() };
                    dialog_result = dialog_view.ShowWindowDialog();
                }

                // Filter selection by removing every entry that is child of another selected entry
                List<BaseComponentListVM> selection_filtered = new List<BaseComponentListVM>();
                // An entry is dropped when its direct Parent is also selected. With A and its
                // child B selected, only A is kept. A grandchild whose own parent is not selected
                // is still kept.
                for (int i = 0; i < selection.Count; i++)
                {
                    if (!selection.Any(c => c == selection[i].Parent))
                        selection_filtered.Add(selection[i]);
                }

                // A null result, such as a dialog closed without a choice, counts as cancel.
                if (dialog_result.GetValueOrDefault())
                {
                    dialog.SolveProblems();
                    // Problems are resolved and the selection cleared before any Delete call, so
                    // no deleted item remains selected.
                    this.DeselectAll();
                    selection_filtered.ForEach(x => x.Delete(this.usersManager.CurrentUser));
                }
            }
        }

        protected virtual bool OnDeleteCommand_CanExecute()
        {
            return !IsReadOnlyList &&
            this.SelectedObjects.Count > 0 &&
            this.SelectedObjects.All(x => x.CanDelete(this.usersManager.CurrentUser));
        }
        #endregion

        private void OnAddComponentCommand()
        {
            if (OnAddComponentCommand_CanExecute())
            {
                RequestFocus?.Invoke(this, EventArgs.Empty);

                // Both stay null when nothing is selected, which makes the new component a root
                // component.
                SimComponent parent_comp = null;
                ComponentListComponentVM parent_comp_vm = null;
                if (SelectedComponents.Count > 0)
                {
                    parent_comp = SelectedComponents[0].Component;
                    parent_comp_vm = SelectedComponents[0];
                }

                string newName = FindAvailableComponentName(parent_comp, Lang.CM_COMPONENT_NEW_NAME, Lang.CM_COMPONENT_NEW_NAME_COLLISION);

                SimComponent component = new SimComponent(this.usersManager.CurrentUser.Role) { Name = newName };
                // A child copies its parent's access profile; a root keeps the profile created for
                // the current user's role.
                if (parent_comp != null)
                    component.AccessLocal = new SimAccessProfile(parent_comp.AccessLocal);

                // Every new component gets the "undefined" slot taxonomy entry. The same entry is
                // used to choose its slot in a parent, or its slot group at root level.
                var undefined_tax = GetDefaultSlotTaxonomyEntry("undefined");
                component.Slots.Add(new SimTaxonomyEntryReference(undefined_tax));

                if (parent_comp != null)
                {
                    // The component is a child of another component
                    SimSlot slot = parent_comp.Components.FindAvailableSlot(undefined_tax, "{0}");
                    parent_comp.Components.Add(new SimChildComponentEntry(slot, component));
                    parent_comp_vm.ChildrenView.Refresh();
                }
                else
                {
                    // Root components go into the factory; the matching slot node, if it exists,
                    // is refreshed so the new entry shows.
                    Factory.Add(component);

                    var parent_slot_vm = Slots.FirstOrDefault(x => x.TaxonomyEntry == undefined_tax);
                    if (parent_slot_vm != null)
                    {
                        parent_slot_vm.ChildrenView.Refresh();
                    }
                }

                // Every element except the last is expanded so the path is visible; the last
                // element is treated as the new component's own view model. This requires the list
                // to be non-empty.
                List<BaseComponentListVM> editCandiates = GetVMHierarchy(component);
                for (int i = 0; i < editCandiates.Count - 1; i++)
                {
                    editCandiates[i].IsExpanded = true;
                }
                BaseComponentListVM edit_obj = editCandiates[editCandiates.Count - 1];

                DeselectAll();
                edit_obj.IsSelected = true;
                edit_obj.BringIntoView();
                // Selected, scrolled into view and switched to edit mode, so the generated name
                // can be overwritten at once.
                edit_obj.IsEditing = true;
            }
        }
        /// <summary>
        /// A root component may be added when nothing is selected. A child may be added when
        /// exactly one object is selected, it is a component, and the user has Write access to it.
        /// </summary>
        protected virtual bool OnAddComponentCommand_CanExecute()
        {
            if (!this.HasProject || this.IsReadOnlyList)
                return false;

            bool canAddRootObject = SelectedObjects.Count == 0;
            bool canAddChildObject = SelectedObjects.Count == 1 &&
                SelectedComponents.Count == 1 &&
                SelectedComponents[0].Component.HasAccess(usersManager.CurrentUser, SimComponentAccessPrivilege.Write);

            return canAddRootObject || canAddChildObject;
        }

        private void OnAddComponentPlaceholderCommand()
        {
            if (OnAddComponentPlaceholderCommand_CanExecute())
            {
                ComponentListComponentVM parentComponentVM = SelectedComponents[0];

                // Adds an empty child entry, with no component, in the next free slot of the
                // undefined taxonomy.
                SimSlot child_slot = parentComponentVM.Component.Components.FindAvailableSlot(GetDefaultSlotTaxonomyEntry("undefined"), "{0}");
                SimChildComponentEntry newEntry = new SimChildComponentEntry(child_slot);
                parentComponentVM.Component.Components.Add(newEntry);
                // The placeholder view model is found by matching its ChildEntry against the new
                // entry; if none appears, selection and expansion are skipped.
                var placeholderVM = parentComponentVM.ChildrenCollection.FirstOrDefault(x => x is ComponentListComponentPlaceholderVM && ((ComponentListComponentPlaceholderVM)x).ChildEntry == newEntry);

                if (placeholderVM != null)
                {
                    parentComponentVM.IsExpanded = true;
                    DeselectAll();
                    placeholderVM.IsSelected = true;
                    placeholderVM.BringIntoView();
                }
            }
        }

        private bool OnAddComponentPlaceholderCommand_CanExecute()
        {
            if (!HasProject || IsReadOnlyList)
                return false;

            return (SelectedObjects.Count == 1 && SelectedComponents.Count == 1 && SelectedComponents[0].Component.HasAccess(usersManager.CurrentUser, SimComponentAccessPrivilege.Write));
        }

        private void OnAddReferencePlaceholderCommand()
        {
            if (OnAddReferencePlaceholderCommand_CanExecute())
            {
                ComponentListComponentVM parentComponentVM = SelectedComponents[0];
                List<SimTaxonomyEntry> refSlotList = new List<SimTaxonomyEntry>() { GetDefaultSlotTaxonomyEntry("undefined") };
                // Asks for the next free reference slot, restricted to the undefined taxonomy
                // entry.
                SimSlot nextSlot = ComponentManagement.FindAvailableReferenceSlot(parentComponentVM.Component, refSlotList);

                parentComponentVM.Component.ReferencedComponents.Add(new SimComponentReference(nextSlot));
                // The reference placeholder is matched by its Slot, the slot the new reference was
                // created with.
                var placeholderVM = parentComponentVM.ChildrenCollection.FirstOrDefault(x => x is ComponentListReferencePlaceholderVM && ((ComponentListReferencePlaceholderVM)x).Slot == nextSlot);

                if (placeholderVM != null)
                {
                    parentComponentVM.IsExpanded = true;
                    DeselectAll();
                    placeholderVM.IsSelected = true;
                    placeholderVM.BringIntoView();
                }
            }
        }

        private bool OnAddReferencePlaceholderCommand_CanExecute()
        {
            if (!HasProject || IsReadOnlyList)
                return false;

            return (SelectedObjects.Count == 1 && SelectedComponents.Count == 1 && SelectedComponents[0].Component.HasAccess(usersManager.CurrentUser, SimComponentAccessPrivilege.Write));
        }

        private void OnAddCalculationCommand()
        {
            if (OnAddCalculationCommand_CanExecute())
            {
                ComponentListComponentVM parent_comp_vm = SelectedComponents[0];

                // Counts up from 0 until the formatted name is unused in this component. With
                // names for 0 and 1 already present, the loop stops at i = 2.
                int i = 0;
                string name = string.Format(Lang.CM_DEFAULT_CALC_NAME, i);
                while (parent_comp_vm.Component.Calculations.Any(x => x.Name == name))
                {
                    i++;
                    name = string.Format(Lang.CM_DEFAULT_CALC_NAME, i);
                }

                // Created with an empty first string and a null third argument. Its only result
                // entry is keyed by the default output parameter name and has no parameter
                // attached yet.
                SimCalculation emptyCalc = new SimCalculation("", name, null, new Dictionary<string, SimDoubleParameter>() { { Lang.CM_CALC_DEFAULTOUTPARAMETERNAME, null } });
                parent_comp_vm.Component.Calculations.Add(emptyCalc);
                var calc_vm = parent_comp_vm.ChildrenCollection.FirstOrDefault(x => x is ComponentListCalculationVM &&
                    ((ComponentListCalculationVM)x).Calculation == emptyCalc);

                if (calc_vm != null)
                {
                    DeselectAll();
                    parent_comp_vm.IsExpanded = true;
                    calc_vm.IsSelected = true;
                    calc_vm.BringIntoView();
                    calc_vm.IsEditing = true;
                }
            }
        }

        private bool OnAddCalculationCommand_CanExecute()
        {
            if (!HasProject || IsReadOnlyList)
                return false;

            // Same rule as for placeholders: exactly one selected object, which must be a
            // component the user can write to.
            return (SelectedObjects.Count == 1 && SelectedComponents.Count == 1 && SelectedComponents[0].Component.HasAccess(usersManager.CurrentUser, SimComponentAccessPrivilege.Write));
        }
    }
}
