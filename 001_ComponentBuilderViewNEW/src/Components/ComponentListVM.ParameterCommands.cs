/*
 * Handles the parameter commands of the component list, forwards model events to its child view
 * models, and provides helpers for dragging, component naming, filtering and selection. Each add
 * command names a new parameter so it does not clash with others on the first selected component,
 * adds it to that component, and then selects and opens for editing the matching child view model
 * if one exists. The convert commands pass type-specific delegates to the generic
 * ConvertParameter. It may show a delete dialog first, then swaps each parameter for a new one of
 * the target type, carrying over metadata, value source and instance values. Event handlers look
 * up the affected view models and pass each event to them.
 */
using SIMULTAN;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.FlowNetworks;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.Windows;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using ComponentBuilder.ViewNEW.Components.Assets;
using ComponentBuilder.ViewNEW.Components.Calculations;
using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.DeleteDialog;
using ComponentBuilder.ViewNEW.Components.Parameters;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.Components
{
    public partial class ComponentListVM : BaseDockWidgetVM
    {
        #region command member

        /// <summary>
        /// Adds a double parameter with the default unit, value 0 and all operations to
        /// SelectedComponents[0]. Only the CanAddParameter guard stands before that index.
        /// </summary>
        private void OnAddDoubleParameterCommand() // parameter hinzufuegen z.B.
        {
            // Raised before the guard, so the list asks for focus even when nothing can be added.
            RequestFocus?.Invoke(this, EventArgs.Empty);

            if (!CanAddParameter)
                return;

            // The first candidate fills the name format with an empty string. If that name and the
            // one formatted with 1 are both taken, the loop below stops at i = 2.
            string newParameterName = String.Format(SIMULTAN.Lang.CM_NEWPARAMETER_NAME_FORMAT, "");

            int i = 0;
            // Uniqueness is checked only against the display names of this component's own
            // parameters.
            while (SelectedComponents[0].Component.Parameters.Any(x => x.NameTaxonomyEntry.GetDisplayName() == newParameterName))
            {
                i++;
                newParameterName = String.Format(SIMULTAN.Lang.CM_NEWPARAMETER_NAME_FORMAT, i);
            }

            SimDoubleParameter newParameter = new SimDoubleParameter(newParameterName, SIMULTAN.Lang.CM_NEWPARAMETER_UNIT, 0, SimParameterOperations.All);
            SelectedComponents[0].Component.Parameters.Add(newParameter);

            // Looks up the child view model wrapping the new parameter. If none is found, the
            // selection and expansion stay unchanged.
            var vm = SelectedComponents[0].ChildrenCollection.FirstOrDefault(x => x is ComponentListDoubleParameterVM p && p.Parameter == newParameter) as ComponentListDoubleParameterVM;

            if (vm != null)
            {
                // Deselecting everything before selecting leaves the new parameter as the only
                // selected item, already in edit mode and scrolled into view.
                SelectedComponents[0].IsExpanded = true;
                DeselectAll();
                vm.IsSelected = true;
                vm.IsEditing = true;
                vm.BringIntoView();
            }
        }
        /// <summary>
        /// Same steps as the double command, but creates an integer parameter and looks for a
        /// ComponentListIntParameterVM.
        /// </summary>
        private void OnAddIntegerParameterCommand()
        {
            RequestFocus?.Invoke(this, EventArgs.Empty);

            if (!CanAddParameter)
                return;

            string newParameterName = String.Format(SIMULTAN.Lang.CM_NEWPARAMETER_NAME_FORMAT, "");

            int i = 0;
            while (SelectedComponents[0].Component.Parameters.Any(x => x.NameTaxonomyEntry.GetDisplayName() == newParameterName))
            {
                i++;
                newParameterName = String.Format(SIMULTAN.Lang.CM_NEWPARAMETER_NAME_FORMAT, i);
            }

            SimIntegerParameter newParameter = new SimIntegerParameter(newParameterName, SIMULTAN.Lang.CM_NEWPARAMETER_UNIT, 0, SimParameterOperations.All);
            SelectedComponents[0].Component.Parameters.Add(newParameter);

            var vm = SelectedComponents[0].ChildrenCollection.FirstOrDefault(x => x is ComponentListIntParameterVM p && p.Parameter == newParameter) as BaseComponentListParameterVM;

            if (vm != null)
            {
                SelectedComponents[0].IsExpanded = true;
                DeselectAll();
                vm.IsSelected = true;
                vm.IsEditing = true;
                vm.BringIntoView();
            }
        }
        /// <summary>
        /// Creates an enum parameter from a taxonomy entry chosen by the user; no name is generated
        /// before an entry is chosen.
        /// </summary>
        private void OnAddEnumParameterCommand()
        {
            RequestFocus?.Invoke(this, EventArgs.Empty);

            if (!CanAddParameter)
                return;


            var selService = this.ServiceProvider.GetService<ITaxonomyEntrySelectionService>();
            // A null result, such as a cancelled selection, ends the command without adding
            // anything.
            var selectedEntry = selService.SelectTaxonomyEntry();
            if (selectedEntry != null)
            {
                string newParameterName = String.Format(SIMULTAN.Lang.CM_NEWPARAMETER_NAME_FORMAT, "");

                int i = 0;
                while (SelectedComponents[0].Component.Parameters.Any(x => x.NameTaxonomyEntry.GetDisplayName() == newParameterName))
                {
                    i++;
                    newParameterName = String.Format(SIMULTAN.Lang.CM_NEWPARAMETER_NAME_FORMAT, i);
                }

                // The chosen entry is passed in, together with null as the third argument.
                SimEnumParameter newParameter = new SimEnumParameter(newParameterName, selectedEntry, null, SimParameterOperations.All);
                SelectedComponents[0].Component.Parameters.Add(newParameter);

                var vm = SelectedComponents[0].ChildrenCollection.FirstOrDefault(x => x is ComponentListEnumParameterVM p && p.Parameter == newParameter) as BaseComponentListParameterVM;

                if (vm != null)
                {
                    SelectedComponents[0].IsExpanded = true;
                    DeselectAll();
                    vm.IsSelected = true;
                    vm.IsEditing = true;
                    vm.BringIntoView();
                }
            }
        }
        /// <summary>
        /// Same flow as the other add commands; the new boolean parameter starts as true.
        /// </summary>
        private void OnAddBoolParameterCommand()
        {
            RequestFocus?.Invoke(this, EventArgs.Empty);

            if (!CanAddParameter)
                return;

            string newParameterName = String.Format(SIMULTAN.Lang.CM_NEWPARAMETER_NAME_FORMAT, "");

            int i = 0;
            while (SelectedComponents[0].Component.Parameters.Any(x => x.NameTaxonomyEntry.GetDisplayName() == newParameterName))
            {
                i++;
                newParameterName = String.Format(SIMULTAN.Lang.CM_NEWPARAMETER_NAME_FORMAT, i);
            }

            SimBoolParameter newParameter = new SimBoolParameter(newParameterName, true, SimParameterOperations.All);
            SelectedComponents[0].Component.Parameters.Add(newParameter);

            var vm = SelectedComponents[0].ChildrenCollection.FirstOrDefault(x => x is ComponentListBoolParameterVM p && p.Parameter == newParameter) as BaseComponentListParameterVM;

            if (vm != null)
            {
                SelectedComponents[0].IsExpanded = true;
                DeselectAll();
                vm.IsSelected = true;
                vm.IsEditing = true;
                vm.BringIntoView();
            }
        }
        /// <summary>
        /// Same flow as the other add commands; the new string parameter starts with an empty
        /// string.
        /// </summary>
        private void OnAddStringParameterCommand()
        {
            RequestFocus?.Invoke(this, EventArgs.Empty);

            if (!CanAddParameter)
                return;

            string newParameterName = String.Format(SIMULTAN.Lang.CM_NEWPARAMETER_NAME_FORMAT, "");

            int i = 0;
            while (SelectedComponents[0].Component.Parameters.Any(x => x.NameTaxonomyEntry.GetDisplayName() == newParameterName))
            {
                i++;
                newParameterName = String.Format(SIMULTAN.Lang.CM_NEWPARAMETER_NAME_FORMAT, i);
            }

            SimStringParameter newParameter = new SimStringParameter(newParameterName, "", SimParameterOperations.All);
            SelectedComponents[0].Component.Parameters.Add(newParameter);
            
            var vm = SelectedComponents[0].ChildrenCollection.FirstOrDefault(x => x is ComponentListStringParameterVM p && p.Parameter == newParameter) as BaseComponentListParameterVM;

            if (vm != null)
            {
                SelectedComponents[0].IsExpanded = true;
                DeselectAll();
                vm.IsSelected = true;
                vm.IsEditing = true;
                vm.BringIntoView();
            }
        }

        #region Convert Parameter
        /// <summary>
        /// Converts the selected parameters to the single type defined by the passed in method parameters.
        /// All value sources of the existing parameters are then checked, if they are compatible to the new parameters. If they are not, the converted values are assigned.
        /// </summary>
        /// <typeparam name="T">Value type of the new parameters</typeparam>
        /// <param name="convertableParameters">Delegate that determines, if a parameter can be converted</param>
        /// <param name="duplicator">Delegate that converts a parameter into the new type</param>
        /// <param name="isSupportedSource">Delegate that determines if a value source can be used with the new parameter type</param>
        /// <param name="instanceValueConverter">Delegate that converts an instance value into the new type</param>
        private void ConvertParameter<T>(
            Func<SimBaseParameter, bool> convertableParameters,
            Func<SimBaseParameter, SimBaseParameter<T>> duplicator,
            Predicate<SimParameterValueSource> isSupportedSource,
            Func<object, T> instanceValueConverter)
        {
            // Copied into a list up front, because the loop below removes and adds parameters on
            // their components while iterating this selection.
            var allSelectedParameters = SelectedParameters.Select(x => x.Parameter).ToList();
            if (allSelectedParameters.Any())
            {
                // Starts as true, so the conversion goes ahead without a dialog when no problems
                // are found.
                bool? result = true;

                //Check, if we need to delete something
                var convertableSelectedParameters = allSelectedParameters.Where(convertableParameters);
                // Only parameters accepted by convertableParameters are checked for things that
                // would have to be deleted.
                var dialogVM = new ConvertParameterDeleteDialogVM(convertableSelectedParameters, this.ServiceProvider, this);

                if (dialogVM.Problems.Any())
                {
                    // ShowWindowDialog returns a nullable bool. Any result other than true,
                    // including null, skips the whole conversion.
                    result = new DeleteDialog.DeleteDialogWindow(dialogVM) { Owner = this.ServiceProvider.GetService<Window>() }.ShowWindowDialog();
                }

                if (result == true)
                {
                    List<SimBaseParameter> newParameterCollection = new List<SimBaseParameter>();
                    foreach (var sourceParameter in allSelectedParameters)
                    {
                        // Parameters already of the target type are kept unchanged but still added
                        // to the collection, so they are reselected at the end.
                        if (sourceParameter is SimBaseParameter<T> pNew)
                        {
                            newParameterCollection.Add(sourceParameter);
                        }
                        else
                        {
                            //Create new instance
                            var newParameter = duplicator(sourceParameter);
                            // Copies the name, category, propagation, description, instance
                            // propagation mode and generated flag. Only the value type and the
                            // value handling change.
                            newParameter.NameTaxonomyEntry = new SimTaxonomyEntryOrString(sourceParameter.NameTaxonomyEntry);
                            newParameter.Category = sourceParameter.Category;
                            newParameter.Propagation = sourceParameter.Propagation;
                            newParameter.Description = sourceParameter.Description;
                            newParameter.InstancePropagationMode = sourceParameter.InstancePropagationMode;
                            newParameter.IsAutomaticallyGenerated = sourceParameter.IsAutomaticallyGenerated;

                            //Either use the value source or convert to value
                            if (!isSupportedSource(sourceParameter.ValueSource))
                            {
                                // An unsupported value source is replaced by the converted current
                                // value.
                                newParameter.ConvertValueFrom(sourceParameter.Value);
                            }
                            else
                            {
                                // A supported source is cloned rather than shared, so the new
                                // parameter does not reuse the old one's source object.
                                newParameter.ValueSource = sourceParameter.ValueSource.Clone();
                            }

                            //Remember the ParameterValues first, because changing the Value automatically clears all instances.
                            var instanceValues = sourceParameter.Component.Instances.Select(x => (x, x.InstanceParameterValuesPersistent[sourceParameter])).ToList();
                            // The component is stored before removal so the replacement can be
                            // added to the same component. The instance values were read on the
                            // line above, before anything changed.
                            var component = sourceParameter.Component;
                            component.Parameters.Remove(sourceParameter);
                            component.Parameters.Add(newParameter);

                            //Update instance Values
                            foreach (var (instance, instanceValue) in instanceValues)
                            {
                                // Each captured instance value is converted and stored under the
                                // new parameter for the same instance.
                                instance.InstanceParameterValuesPersistent[newParameter] = instanceValueConverter(instanceValue);
                            }

                            newParameterCollection.Add(newParameter);
                        }
                    }
                    //Change selection to new Parameters
                    this.DeselectAll();
                    foreach (var parameter in newParameterCollection)
                    {
                        // The hierarchy runs from the root view model down to the parameter's own
                        // view model. Every entry but the last is expanded so the parameter
                        // becomes visible, and only the last is selected.
                        var hierarchy = this.GetVMHierarchy(parameter);
                        for (int i = 0; i < hierarchy.Count - 1; i++)
                        {
                            hierarchy[i].IsExpanded = true;
                        }
                        var vm = hierarchy[hierarchy.Count - 1];
                        vm.IsSelected = true;
                        vm.BringIntoView();
                    }
                }
            }
        }
        /// <summary>
        /// Double and enum parameters are left out of the delete check. An integer source keeps its
        /// bounds and unit; any other source gets unbounded limits and an empty unit. Any non-null
        /// value source is kept.
        /// </summary>
        private void OnConvertToDoubleParameterCommand()
        {
            ConvertParameter<double>(
                sourceParameter => !(sourceParameter is SimDoubleParameter) && !(sourceParameter is SimEnumParameter),
                sourceParameter =>
                {
                    double minValue = double.NegativeInfinity;
                    double maxValue = double.PositiveInfinity;
                    string unit = String.Empty;

                    if (sourceParameter is SimIntegerParameter iP)
                    {
                        minValue = iP.ValueMin;
                        maxValue = iP.ValueMax;
                        unit = iP.Unit;
                    }

                    return new SimDoubleParameter("", unit, 0, minValue, maxValue, sourceParameter.AllowedOperations);
                },
                mv => mv != null,
                SimDoubleParameter.ConvertFromValue);
        }
        /// <summary>
        /// For a double source, its bounds are converted to int with
        /// SimIntegerParameter.ConvertFromValue and its unit is kept. Only big-table value sources
        /// survive; any other source is replaced by the converted value.
        /// </summary>
        private void OnConvertToIntParameterCommand()
        {
            ConvertParameter<int>(
                sourceParameter => !(sourceParameter is SimIntegerParameter) && !(sourceParameter is SimEnumParameter),
                sourceParameter =>
                {
                    int minValue = int.MinValue;
                    int maxValue = int.MaxValue;
                    string unit = String.Empty;

                    if (sourceParameter is SimDoubleParameter dP)
                    {
                        minValue = SimIntegerParameter.ConvertFromValue(dP.ValueMin);
                        maxValue = SimIntegerParameter.ConvertFromValue(dP.ValueMax);
                        unit = dP.Unit;
                    }

                    return new SimIntegerParameter("", unit, 0, minValue, maxValue, sourceParameter.AllowedOperations);
                },
                mv => mv is SimMultiValueBigTableParameterSource,
                SimIntegerParameter.ConvertFromValue);
        }
        /// <summary>
        /// A new boolean starts as false and keeps the source's allowed operations. Only big-table
        /// value sources are kept.
        /// </summary>
        private void OnConvertToBoolParameterCommand()
        {
            ConvertParameter<bool>(
                sourceParameter => !(sourceParameter is SimBoolParameter) && !(sourceParameter is SimEnumParameter),
                sourceParameter =>
                {
                    return new SimBoolParameter("", false, sourceParameter.AllowedOperations);
                },
                mv => mv is SimMultiValueBigTableParameterSource,
                SimBoolParameter.ConvertFromValue);
        }
        /// <summary>
        /// A new string parameter starts empty and keeps the source's allowed operations. Only
        /// big-table value sources are kept.
        /// </summary>
        private void OnConvertToStringParameterCommand()
        {
            ConvertParameter<string>(
                sourceParameter => !(sourceParameter is SimStringParameter) && !(sourceParameter is SimEnumParameter),
                sourceParameter =>
                {
                    return new SimStringParameter("", "", sourceParameter.AllowedOperations);
                },
                mv => mv is SimMultiValueBigTableParameterSource,
                SimStringParameter.ConvertFromValue);
        }
        private bool OnConvertParameterCommand_CanExecute()
        {
            // Requires a writable list, write permission on the selection, and a selection made up
            // of parameters only, which the equal counts check.
            return !IsReadOnlyList
                && SelectionHasPermission(SimComponentAccessPrivilege.Write)
                && SelectedParameters.Count == SelectedObjects.Count;
        }
        #endregion

        #endregion

        #region factory events
        /// <summary>
        /// The lookup can hold several view models for one parameter, and each receives the
        /// property change.
        /// </summary>
        private void Factory_ParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is SimBaseParameter simParameter && ParameterVMLookup.TryGetValues(simParameter, out IEnumerable<BaseComponentListParameterVM> parameterVMs))
            {
                parameterVMs.ForEach(x => x.Parameter_PropertyChanged(sender, e));
            }
        }
        #endregion

        #region collection events

        /// <summary>
        /// Same forwarding pattern as the parameter handler, keyed by taxonomy entry, so every view
        /// model showing that entry is told of the change.
        /// </summary>
        private void Taxonomies_TaxonomyEntryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is SimTaxonomyEntry te && TaxonomyEntryVMLookup.TryGetValues(te, out IEnumerable<BaseComponentListVM> vms))
            {
                vms.ForEach(x => x.TaxonomyEntry_PropertyChanged(sender, e));
            }
        }

        #endregion

        #region additional services

        private void AssetManager_ResourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Passed on to a static handler on ComponentListAssetVM instead of to individual view
            // models.
            ComponentListAssetVM.OnResourcePropertyChanged(sender, e);
        }

        /// <summary>
        /// Passed on to each view model in Components, which handles the deleted resource itself.
        /// </summary>
        private void AssetManager_ResourceDeleted(object sender, ResourceEntry entry)
        {
            foreach (var c in this.Components)
                c.OnResourceDeleted(entry);
        }

        /// <summary>
        /// The whole collection of deleted networks goes to each view model in Components in one
        /// call.
        /// </summary>
        private void NetworkManager_NetworkDeleted(object sender, IEnumerable<SimFlowNetwork> deletedNetworks)
        {
            foreach (var c in this.Components)
                c.OnNetworkDeleted(deletedNetworks);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Dragging needs a non-empty selection of a single kind: only parameters, only components,
        /// or only calculations. A mixed selection makes all three count comparisons fail.
        /// </summary>
        public bool CanDrag()
        {
            return (this.SelectedParameters.Count > 0 && this.SelectedObjects.Count == this.SelectedParameters.Count)
                || (this.SelectedComponents.Count > 0 && this.SelectedObjects.Count == this.SelectedComponents.Count)
                || (this.SelectedCalculations.Count > 0 && this.SelectedObjects.Count == this.SelectedCalculations.Count);
        }

        /// <summary>
        /// Finds an available name
        /// </summary>
        /// <param name="initialName">the initial name which is checked first</param>
        /// <param name="collisionNameFormat">The rename pattern: should contain a {0} which is a placeholder for a integer counter</param>
        /// <returns>The available name which does not collide with any component in the current view. If collisionNameFormat is null, initialName is returned</returns>
        public string FindAvailableComponentName(SimComponent parentComponent, string initialName, string collisionNameFormat)
        {
            // With a parent, the siblings are the parent's slots that hold a component, since
            // empty slots are skipped; without a parent, the root components are used. The names
            // are compared against these.
            IEnumerable<SimComponent> existingComponents = (parentComponent != null) ? parentComponent.Components
                .Where(x => x.Component != null)
                .Select(x => x.Component)
                .ToList()
                : this.RootComponents;

            // The initial name is tried first. If collisionNameFormat is null, it is returned even
            // when it clashes.
            string newName = initialName;
            if (collisionNameFormat != null)
            {
                // The counter starts at 1. For example, with initial name "A" and format "A
                // ({0})", when "A" and "A (1)" both exist the loop returns "A (2)".
                int index = 1;
                while (existingComponents.Any(x => x.Name == newName))
                {
                    newName = String.Format(collisionNameFormat, index);
                    index += 1;
                }
            }

            return newName;
        }

        #endregion

        #region Filter

        /// <summary>
        /// Each slot evaluates the filter and highlight pattern itself. Refresh comes after all
        /// slots are done so the view reads their new match state in one pass.
        /// </summary>
        public void Filter(IFilter filter, Regex highlightRegex)
        {
            foreach (var s in Slots)
            {
                s.Filter(filter, highlightRegex);
            }
            this.SlotsView.Refresh();
        }

        /// <summary>
        /// Keeps only slot view models whose IsMatch is true; any other object is hidden.
        /// </summary>
        private bool ViewFilter(object obj) => obj is ComponentListSlotVM vm && vm.IsMatch;

        #endregion

        #region Selection

        /// <summary>
        /// Passes the model components behind the selected component view models to
        /// GetWithoutChildren and returns its result as a list.
        /// </summary>
        private List<SimComponent> GetSelectionWithoutChildren()
        {
            return GetWithoutChildren(this.SelectedComponents.Select(x => x.Component));
        }

        #endregion
    }
}
