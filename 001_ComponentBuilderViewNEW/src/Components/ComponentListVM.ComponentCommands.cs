/*
 * Implements the component list's commands, each paired with a CanExecute predicate that checks
 * the read-only flag, the current selection and, for most, the current user's write access. The
 * handlers act on the selected components, parameters, references or reference placeholders. They
 * run mappings and calculations, aggregate, unparent, export and import libraries, duplicate value
 * pointers, set or clear reference targets and enum taxonomy parents, remove directly disconnected
 * geometry placements and add reserved parameters. Several handlers check a predicate again before
 * acting, so a direct call does nothing when it fails. After adding a parameter, the tree is
 * expanded down to it, and it is selected and scrolled into view.
 */
using ComponentBuilder.Util;
using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.Parameters;
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN;
using SIMULTAN.Data;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.Components
{
    /// <summary>
    /// A view model for displaying <see cref="SimComponent">Components</see>, a basic data object in SIMULTAN
    /// </summary>
    public partial class ComponentListVM : BaseDockWidgetVM
    {
        /// <summary>
        /// Runs on each component returned by GetSelectionWithoutChildren, not on the raw
        /// selection.
        /// </summary>
        private void OnCalculateCommand()
        {
            if (OnCalculateCommand_CanExecute())
            {
                foreach (var c in GetSelectionWithoutChildren())
                {
                    // Mappings of a component are evaluated first, before its calculation chains
                    // run.
                    ComponentMapping.EvaluateAllMappings(c);
                    // The first formatter names single results with the component name,
                    // calculation name, index i and the current time; the second names averaged
                    // results and leaves out the index. Both values come from the current
                    // project's value manager and its synchronization context.
                    c.ExecuteAllCalculationChains(
                        (calc, i) => string.Format(Lang.CM_MVCALC_RESULTNAME, calc.Component.Name, calc.Name, i, DateTime.Now),
                        (calc, i) => string.Format(Lang.CM_MVCALC_RESULTNAME_AVG, calc.Component.Name, calc.Name, DateTime.Now),
                        null,
                        MainWindowVM.CurrentProject.AllProjectDataManagers.ValueManager,
                        MainWindowVM.ProjectData.SynchronizationContext);
                }
            }
        }
        /// <summary>
        /// A current project is required because the handler reads its value manager.
        /// </summary>
        private bool OnCalculateCommand_CanExecute()
        {
            return  !IsReadOnlyList
                  && SelectedComponents.Count > 0
                  && MainWindowVM.CurrentProject != null;
        }

        private void OnAggregateCommand()
        {
            if (OnAggregateCommand_CanExecute())
            {
                foreach (var c in GetSelectionWithoutChildren())
                {
                    // Each top-level selected component is aggregated against the project's value
                    // manager.
                    ComponentParameters.PerformAggregation(c, MainWindowVM.CurrentProject.AllProjectDataManagers.ValueManager);
                }
            }
        }
        private bool OnAggregateCommand_CanExecute()
        {
            return  !IsReadOnlyList 
                  && SelectedComponents.Count > 0;
        }

        /// <summary>
        /// Unparenting goes through the same move routine as a drop, with a one-entry slot list
        /// holding SimSlot.Invalid as the target slot.
        /// </summary>
        private void OnUnparentCommand()
        {
            if (OnUnparentCommand_CanExecute())
                CopyOrMoveComponent(SelectedComponents.Select(x => x.Component).ToList(),
                                    new List<SimSlot> { SimSlot.Invalid }, DragDropEffects.Move, null);
        }
        /// <summary>
        /// Default implementation to determine if a component should be unparanted
        /// </summary>
        /// <returns>Indicates if the selection should be unparented</returns>
        protected virtual bool OnUnparentCommand_CanExecute()
        {
            // Every selected component must be writable, have a parent, and have a writable
            // parent. A single root component in the selection therefore disables the command.
            return  !IsReadOnlyList
                  && SelectedComponents.Count > 0
                  && SelectedComponents.All(comp => (comp.Component.HasAccess(usersManager.CurrentUser, SimComponentAccessPrivilege.Write)
                                                  && comp.Component.Parent != null && comp.Component.Parent.HasAccess(usersManager.CurrentUser, SimComponentAccessPrivilege.Write)));
        }

        private void OnExportComponentsCommand()
        {
            // If no save-file service is registered or the dialog is cancelled, fi stays null and
            // nothing is exported.
            var selService = ServiceProvider.GetService<ISaveFileService>();
            // The two filters are joined with "|", the separator the file dialog filter syntax
            // uses.
            var fi = selService?.SaveFile(Lang.CM_EXPORT_COMPONENT_TITLE,  Lang.SIM_FILTER_ZIP_FILES + "|" + Lang.SIM_FILTER_ALL_FILES, Lang.CM_EXPORT_LIB_DEFAULT_NAME);

            if (fi != null)
                ProjectExportImport.ExportComponentLibrary(fi, MainWindowVM.ProjectData, SelectedComponents.Select(x => x.Component));
        }
        private bool OnExportComponentsCommand_CanExecute()
        {
            return SelectedComponents.Count > 0;
        }

        private void OnImportComponentsCommand()
        {
            var selService = ServiceProvider.GetService<IOpenFileService>();
            var fi = selService?.OpenFile(Lang.CM_IMPORT_COMPONENT_TITLE, Lang.SIM_FILTER_ZIP_FILES + "|" + Lang.SIM_FILTER_ALL_FILES);

            if (fi != null)
            {
                // The import is rooted at the returned component, which is renamed and given the
                // source file's full path in its description. A null result leaves nothing to
                // update.
                var comp = ProjectExportImport.ImportComponentLibrary(MainWindowVM.CurrentProject, fi);
                if (comp != null)
                {
                    comp.Name = Lang.CM_SLOT_IMPORT;
                    comp.Description = string.Format(Lang.CM_IMPORT_DESCRIPTION, fi.FullName);
                }
            }
        }
        private bool OnImportComponentsCommand_CanExecute()
        {
            return !IsReadOnlyList
                  && HasProject;
        }

        private void OnDuplicateValueFieldCommand()
        {
            if (OnDuplicateValueFieldCommand_CanExecute())
            {
                // Only parameter view models with a non-null ParameterSource are processed; other
                // selected items are skipped.
                foreach (BaseComponentListParameterVM sel in SelectedParameters.Where(x => x is BaseComponentListParameterVM { ParameterSource: not null}))
                {
                    MultiValueUtils.DuplicateValuePointer(sel.Parameter);
                }
            }
        }
        private bool OnDuplicateValueFieldCommand_CanExecute()
        {
            if (!HasProject || IsReadOnlyList)
                return false;

            // Enabled as soon as one selected parameter has a source, matching the filter used by
            // the handler.
            if (HasProject)
                return SelectedParameters.Any(x => x is BaseComponentListParameterVM { ParameterSource: not null });

            return false;
        }
        private void OnRemoveReferenceCommand()
        {
            if (OnRemoveReferenceCommand_CanExecute())
            {
                // Collects the view models that now show each cleared slot, so they can be
                // selected afterwards.
                List<BaseComponentListVM> vmsToExpand = new List<BaseComponentListVM>();
                foreach (var sel in SelectedReferences)
                {
                    var slot = sel.Slot;
                    // Clearing the target removes the reference while keeping its slot.
                    sel.Reference.Target = null;

                    // Both reference and placeholder view model types are accepted, because the
                    // cleared slot may be shown by either kind of row.
                    BaseComponentListVM vm = GetVM(sel.ParentComponent, slot, new List<System.Type> { typeof(ComponentListReferenceVM), typeof(ComponentListReferencePlaceholderVM) });
                    if (vm != null)
                        vmsToExpand.Add(vm);
                }

                foreach (var vm in vmsToExpand)
                    vm.IsSelected = true;

                // Only the first collected view model is scrolled into view; the rest are just
                // selected.
                if (vmsToExpand.Count > 0)
                    vmsToExpand[0].BringIntoView();
            }
        }
        private bool OnRemoveReferenceCommand_CanExecute()
        {
            // Every selected reference must belong to a parent component the current user can
            // write.
            return  !IsReadOnlyList
                  && SelectedReferences.Count > 0
                  && SelectedReferences.All(r => r.ParentComponent.HasAccess(usersManager.CurrentUser, SimComponentAccessPrivilege.Write));
        }


        private void OnSetEnumParentTaxonomyCommand()
        {
            if (OnSetEnumParentTaxonomyCommand_CanExecute())
            {
                var selectTaxonomyService = mainWindowVM.ServiceProvider.GetService<ITaxonomyEntrySelectionService>();

                // The picker opens with no preselection. A cancelled or empty choice returns null
                // and nothing changes.
                var parentEntry = selectTaxonomyService.SelectTaxonomyEntry(null, null);
                if (parentEntry != null)
                {
                    foreach (var p in SelectedParameters)
                    {
                        // Non-enum parameters in a mixed selection are skipped. Each enum
                        // parameter gets its own new reference to the chosen entry.
                        if (p is ComponentListEnumParameterVM enumVM)
                            ((SimEnumParameter)enumVM.Parameter).ParentTaxonomyEntryRef = new SimTaxonomyEntryReference(parentEntry);
                    }
                }
            }
        }
        private bool OnSetEnumParentTaxonomyCommand_CanExecute()
        {
            // At least one enum parameter is needed, but every selected parameter, enum or not,
            // must sit in a writable component.
            return  !IsReadOnlyList
                  && SelectedParameters.Count > 0
                  && SelectedParameters.Any(t => t is ComponentListEnumParameterVM)
                  && SelectedParameters.All(r => r.Parameter.Component.HasAccess(usersManager.CurrentUser, SimComponentAccessPrivilege.Write));
        }

        private void OnUnsetValueCommand()
        {
            if (OnSetEnumParentTaxonomyCommand_CanExecute())
            {
                foreach (var p in SelectedParameters)
                {
                    // Only enum parameters have their value cleared to null; other selected
                    // parameters are left untouched.
                    if (p is ComponentListEnumParameterVM enumVM)
                        enumVM.Parameter.Value = null;
                }
            }
        }
        private bool OnUnsetValueCommand_CanExecute()
        {
            return  !IsReadOnlyList
                  && SelectedParameters.Count > 0
                  && SelectedParameters.Any(t => t is ComponentListEnumParameterVM)
                  && SelectedParameters.All(r => r.Parameter.Component.HasAccess(usersManager.CurrentUser, SimComponentAccessPrivilege.Write));
        }


        private void OnSelectReferenceTarget()
        {
            if (OnSelectReferenceTarget_CanExecute())
            {
                // The set of slot taxonomy entries from all selected references and placeholders
                // becomes the filter for the picker; the set removes duplicates.
                HashSet<SimTaxonomyEntry> slots = new HashSet<SimTaxonomyEntry>();
                foreach (var r in SelectedReferences)
                    slots.Add(r.Slot.SlotBase.Target);
                foreach (var p in SelectedReferencePlaceholders)
                    slots.Add(p.Slot.SlotBase.Target);

                SimComponent initial = null;
                // The current target is preselected only when exactly one reference and no
                // placeholders are selected.
                if ((SelectedReferencePlaceholders.Count == 0) && (SelectedReferences.Count == 1))
                {
                    initial = SelectedReferences[0].Reference.Target;
                }

                var compSelectService = ServiceProvider.GetService<IComponentSelectionService>();
                // Only components having at least one slot whose target is in the collected set
                // are offered.
                var selection = compSelectService.SelectComponent(new List<IFilter<SimComponent>>()
                {
                    new PredicateFilter<SimComponent>(c => c.Slots.Any(t => slots.Contains(t.Target)), null)
                }, initial, null);
                if (selection != null)
                {
                    var slotCol = selection.Slots;

                    foreach (var sel in SelectedReferences)
                    {
                        var slot = sel.Reference.Slot;
                        // A target is assigned only where the chosen component offers the
                        // reference's slot. For example, with references in slots A and B and a
                        // chosen component that has only slot A, just the first reference is set.
                        if (slotCol.Any(t => t == slot.SlotBase))
                            sel.Reference.Target = selection;
                    }

                    foreach (var sel in SelectedReferencePlaceholders)
                    {
                        var slot = sel.Slot;
                        if (slotCol.Any(t => t == slot.SlotBase))
                            sel.Reference.Target = selection;
                    }
                }
            }
        }
        private bool OnSelectReferenceTarget_CanExecute()
        {
            // Requires at least one reference or placeholder, and every one of them must have a
            // writable parent component.
            return  !IsReadOnlyList
                  && (   (SelectedReferences.Count > 0)
                      || (SelectedReferencePlaceholders.Count > 0))
                  && (   SelectedReferencePlaceholders.All(r => r.ParentComponent.HasAccess(usersManager.CurrentUser, SimComponentAccessPrivilege.Write))
                      && SelectedReferences.All(r =>            r.ParentComponent.HasAccess(usersManager.CurrentUser, SimComponentAccessPrivilege.Write)));
        }


        private void OnCleanUpGeometryReferences()
        {
            // The confirmation defaults to No, so nothing is removed unless the user explicitly
            // answers Yes.
            if (ServiceProvider.GetService<IMessageService>().ShowMessage(Lang.CM_COMPLIST_CLEANUP_WMESSAGE,
                MessageBoxButton.YesNo, MessageBoxResult.No, Lang.CM_WARNING, MessageType.Warning, null) == MessageBoxResult.Yes)
            {
                foreach (var c in SelectedComponents)
                {
                    // Both loops run backwards so that RemoveAt does not shift the indices still
                    // to be visited.
                    for (int i = c.Component.Instances.Count - 1; i > -1; i--)
                    {
                        var instance = c.Component.Instances[i];

                        for (int j = instance.Placements.Count - 1; j > -1; j--)
                        {
                            if (instance.Placements[j].State == SimInstancePlacementState.DisconnectedDirectly)
                                instance.Placements.RemoveAt(j);
                        }

                        // An instance left without placements is removed, including one that had
                        // none before the cleanup.
                        if (instance.Placements.Count == 0)
                            c.Component.Instances.RemoveAt(i);
                    }
                }
            }
        }
        private bool OnCleanUpGeometryReferences_CanExecute()
        {
            if (IsReadOnlyList)
                return false;

            //Do not check for user privileges in the ROP

            foreach (var c in SelectedComponents)
            {
                foreach (var i in c.Component.Instances)
                {
                    // Enabled as soon as any selected component has an instance in the Unknown or
                    // DisconnectionKnown state. An empty selection yields false.
                    if ((i.State.ConnectionState == SimInstanceConnectionState.Unknown)
                        || (i.State.ConnectionState == SimInstanceConnectionState.DisconnectionKnown))
                        return true;
                }
            }
            return false;
        }

        private bool OnAddSourceParameterCommand_CanExecute(SimGeometrySourceProperty property)
        {
            // Enabled if at least one selected component can take a parameter for this geometry
            // property.
            return SelectedComponents.Any(x => x.Component.CanAddGeometrySourceParameter(property));
        }
        private void OnAddSourceParameterCommand(SimGeometrySourceProperty property)
        {
            RequestFocus?.Invoke(this, EventArgs.Empty);

            // When several components receive a parameter, newParam keeps the last one added, and
            // only that one is revealed.
            SimDoubleParameter newParam = null;
            foreach (var cmp in SelectedComponents)
            {
                if (cmp.Component.CanAddGeometrySourceParameter(property))
                    newParam = cmp.Component.AddGeometrySourceParameter(property);
            }

            if (newParam != null)
            {
                DeselectAll();
                var vms = GetVMHierarchy(newParam);
                // Every entry of the hierarchy except the last is expanded; the last one, the new
                // parameter's entry, is selected and scrolled into view.
                for (int i = 0; i < vms.Count - 1; i++)
                    vms[i].IsExpanded = true;
                vms.Last().IsSelected = true;

                vms.Last().BringIntoView();
            }
        }
        
        private bool OnAddDinDoutParameterCommand_CanExecute(string taxonomyKey)
        {
            return SelectedComponents.Any(x => OnAddDinDoutParameterCommand_CanExecute(x.Component, taxonomyKey));
        }
        private bool OnAddDinDoutParameterCommand_CanExecute(SimComponent component, string taxonomyKey)
        {
            // Write access is checked against the user from the component's own project data. A
            // component that already has a parameter with the reserved taxonomy entry for this key
            // is excluded, so it never gets a second one.
            return component.HasAccess(component.Factory.ProjectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.Write)
                   && !component.Parameters.Any(p => p.HasReservedTaxonomyEntry(taxonomyKey));
        }
        private void OnAddDinDoutParameterCommand(string taxonomyKey, string description)
        {
            RequestFocus?.Invoke(this, EventArgs.Empty);

            SimDoubleParameter newParam = null;
            foreach (var cmp in SelectedComponents)
            {
                if (OnAddDinDoutParameterCommand_CanExecute(cmp.Component, taxonomyKey))
                {
                    // Each eligible component gets its own parameter: the reserved taxonomy entry
                    // resolved from its project's taxonomies, unit "m", value 0.0, and sum
                    // aggregation.
                    var param = new SimDoubleParameter(ReservedParameterKeys.GetReservedParameter(cmp.Component.Factory.ProjectData.Taxonomies, taxonomyKey), "m", 0.0, SimParameterOperations.AggregateSum);
                    param.Propagation = SimInfoFlow.BiDirectional;
                    param.InstancePropagationMode = SimParameterInstancePropagation.Undefined;
                    param.IsAutomaticallyGenerated = true;
                    param.Description = description;
                    param.Category = SimCategory.AccountLayer;
                    newParam = param;
                    cmp.Component.Parameters.Add(newParam);
                }
            }

            if (newParam != null)
            {
                DeselectAll();
                // The reveal steps are the same as for geometry source parameters and apply only
                // to the last parameter created.
                var vms = GetVMHierarchy(newParam);
                for (int i = 0; i < vms.Count - 1; i++)
                    vms[i].IsExpanded = true;
                vms.Last().IsSelected = true;

                vms.Last().BringIntoView();
            }
        }
    }
}
