/*
 * Keeps the component list's selection state in step with the tree and pushes it out to the
 * property editor and the command bindings. OnSelectionChanged collects every selected node,
 * splits the nodes by runtime type into typed lists, and moves the AccessLocal watcher from the
 * old selected components to the new ones. It then builds the property groups through one helper
 * per node type and refreshes command availability. The handleSelectionChanged flag is shared
 * state: DeselectAll turns it off while clearing IsSelected and then runs one rebuild itself.
 * SelectedComponents has to be detached before it is replaced, or the old components keep their
 * handler.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Users;
using SIMULTAN.Serializer;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Converter;
using SIMULTAN.UI.Utils;
using ComponentBuilder.ViewNEW.Components.Calculations;
using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.Parameters;
using ComponentBuilder.ViewNEW.MainWindowContent;
using Microsoft.Win32;
using SIMULTAN;
using SIMULTAN.Data;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.Utils;
using SIMULTAN.Utils.Files;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ComponentBuilder.ViewNEW.Components
{
    /// <summary>
    /// Viewmodel for the ComponentList Control
    /// </summary>
    public partial class ComponentListVM : BaseDockWidgetVM
    {
        #region Construct, Properties, Variables

        /// <summary>
        /// Rebuilds the whole selection-derived state in three steps: typed selection lists, then
        /// property groups, then command states. The property groups and commands read the lists,
        /// so the lists come first.
        /// </summary>
        public void OnSelectionChanged(MultiSelectionChangedReason reasons)
        {
            // A change with reason Other is ignored entirely, and so is any change while
            // handleSelectionChanged is false. DeselectAll uses that flag so that clearing many
            // items causes one rebuild instead of one per item.
            if (handleSelectionChanged && reasons != MultiSelectionChangedReason.Other)
            {
                #region Update selected objects

                // Takes a new list of the selected nodes and their descendants. DeselectAll later
                // iterates this list, not the live tree.
                SelectedObjects = GetSelectedVMs().ToList();

                // The handler is removed from the previous SelectedComponents before that list is
                // replaced. Otherwise those components would keep raising command refreshes after
                // they leave the selection. This detach and the attach below sit under the same
                // IsReadOnlyList check.
                if (!IsReadOnlyList)
                {
                    SelectedComponents.ForEach(x => x.Component.PropertyChanged -= SelectedComponent_PropertyChanged);
                }

                // A node goes into every typed list whose type it matches. For example, one
                // selected component plus two selected parameters gives SelectedComponents a count
                // of 1, SelectedParameters a count of 2, and empty lists for the other types.
                SelectedComponents = SelectedObjects.Where(x => x is ComponentListComponentVM)
                    .Select(x => x as ComponentListComponentVM)
                    .ToList();

                if (!IsReadOnlyList)
                {
                    // Subscribes each newly selected component so that a later AccessLocal change
                    // refreshes the affected commands without a new selection event.
                    SelectedComponents.ForEach(x => x.Component.PropertyChanged += SelectedComponent_PropertyChanged);
                }

                SelectedComponentPlaceholders = SelectedObjects.Where(x => x is ComponentListComponentPlaceholderVM)
                    .Select(x => x as ComponentListComponentPlaceholderVM)
                    .ToList();

                SelectedReferences = SelectedObjects.Where(x => x is ComponentListReferenceVM)
                    .Select(x => x as ComponentListReferenceVM)
                    .ToList();

                SelectedReferencePlaceholders = SelectedObjects.Where(x => x is ComponentListReferencePlaceholderVM)
                    .Select(x => x as ComponentListReferencePlaceholderVM)
                    .ToList();

                // The test is against the base parameter viewmodel type, so every parameter
                // viewmodel derived from it lands in this one list.
                SelectedParameters = SelectedObjects.Where(x => (x is BaseComponentListParameterVM))
                    .Select(x => x as BaseComponentListParameterVM)
                    .ToList();

                SelectedCalculations = SelectedObjects.Where(x => x is ComponentListCalculationVM)
                    .Select(x => x as ComponentListCalculationVM)
                    .ToList();

                #endregion

                #region Update Property editor

                // With ShowProperties off, or on a SingleMouse change, PropertyGroups keeps its
                // previous value. The lists and commands are still updated in that case.
                if (this.ShowProperties && (reasons != MultiSelectionChangedReason.SingleMouse))
                {
                    List<PropertyItemsGroup> propertygroups = new List<PropertyItemsGroup>();

                    // Each helper yields zero or one group. The editor order is components,
                    // references, component placeholders, reference placeholders, parameters,
                    // calculations.
                    propertygroups.AddRange(ComponentsToPropertyEditor());
                    propertygroups.AddRange(ReferencesToPropertyEditor());
                    propertygroups.AddRange(ComponentPlaceholdersToPropertyEditor());
                    propertygroups.AddRange(ReferencePlaceholdersToPropertyEditor());
                    propertygroups.AddRange(ParametersToPropertyEditor());
                    propertygroups.AddRange(CalculationsToPropertyEditor());

                    // A combined group with the items of all groups is put in front when more than
                    // one node type is selected. Example: 1 component and 2 parameters give 2
                    // groups, so a combined group of 3 items is inserted at index 0, making 3
                    // groups in all.
                    if (propertygroups.Count > 1)
                    {
                        var all = propertygroups.SelectMany(x => x.Items);
                        PropertyItemsGroup differentgroup = new PropertyItemsGroup(
                            String.Format(Lang.CM_PROP_DIFFERENT_TITLE, all.Count()),
                            "differentgroup", all);

                        propertygroups.Insert(0, differentgroup);
                    }

                    // The list is assigned only after the combined group is inserted, so the
                    // editor receives the finished list.
                    PropertyGroups = propertygroups;
                }

                #endregion

                #region Update commands

                // Every command whose CanExecute reads the selection lists is re-queried here,
                // because those lists were just replaced.
                SuperviseCommand.RaiseExecuteChanged();
                PublishCommand.RaiseExecuteChanged();
                NotifyPropertyChanged("CanAddParameter");
                AddDoubleParameterCommand.RaiseExecuteChanged();
                AddStringParameterCommand.RaiseExecuteChanged();
                AddIntegerParameterCommand.RaiseExecuteChanged();
                AddBoolParameterCommand.RaiseExecuteChanged();
                AddEnumParameterCommand.RaiseExecuteChanged();
                ConvertToDoubleParameterCommand.RaiseExecuteChanged();
                ConvertToIntParameterCommand.RaiseExecuteChanged();
                ConvertToBoolParameterCommand.RaiseExecuteChanged();
                ConvertToStringParameterCommand.RaiseExecuteChanged();
                AddCalculationCommand.RaiseExecuteChanged();
                DeleteCommand.RaiseExecuteChanged();
                AddComponentCommand.RaiseExecuteChanged();
                AddComponentPlaceholderCommand.RaiseExecuteChanged();
                AddReferencePlaceholderCommand.RaiseExecuteChanged();
                AggregateCommand.RaiseExecuteChanged();
                CalculateCommand.RaiseExecuteChanged();
                UnparentCommand.RaiseExecuteChanged();
                ExportComponentsCommand.RaiseExecuteChanged();
                DuplicateValueFieldCommand.RaiseExecuteChanged();
                RemoveReferenceCommand.RaiseExecuteChanged();
                SelectReferenceTargetCommand.RaiseExecuteChanged();

                // Cut, copy and paste availability is updated through their own methods, not
                // through RaiseExecuteChanged.
                OnCutCommand_CanExecute();
                OnCopyCommand_CanExecute();
                OnPasteCommand_CanExecute();

                // These notifications and NotifySelectionChanged run last, so listeners see lists
                // and commands that are already updated.
                NotifyPropertyChanged("MappingLookup");
                NotifyPropertyChanged("SelectedComponents");
                NotifySelectionChanged();
                #endregion
            }
        }

        /// <summary>
        /// An iterator, so its body runs only when AddRange enumerates it. It yields nothing when
        /// no component is selected. For exactly one component the title names it; for more, the
        /// title holds the count.
        /// </summary>
        private IEnumerable<PropertyItemsGroup> ComponentsToPropertyEditor()
        {
            if (SelectedComponents.Count > 0)
            {
                string title = "";
                if (SelectedComponents.Count == 1)
                {
                    title = string.Format(Lang.CM_PROP_COMPONENT_TITLE_SINGLE, SelectedComponents.First().Component.Name);
                }
                else if (SelectedComponents.Count > 1)
                {
                    title = string.Format(Lang.CM_PROP_COMPONENT_TITLE_MULTIPLE, SelectedComponents.Count);
                }

                // Each selected component becomes one type descriptor item through
                // PropertyVMFromComponent.
                var group = new PropertyItemsGroup(title, "componentgroup", SelectedComponents.Select(x => PropertyVMFromComponent(x.Component)));
                yield return group;
            }
        }
        /// <summary>
        /// Same pattern as for components. The single-item title shows the placeholder's slot,
        /// turned into text by the slot converter using the invariant culture.
        /// </summary>
        private IEnumerable<PropertyItemsGroup> ComponentPlaceholdersToPropertyEditor()
        {
            if (SelectedComponentPlaceholders.Count > 0)
            {
                string title = "";
                if (SelectedComponentPlaceholders.Count == 1)
                {
                    var convertor = new SlotWithExtensionToStringConverter();
                    title = string.Format(Lang.CM_PROP_COMPONENT_PLACEHOLDER_TITLE_SINGLE, convertor.Convert(SelectedComponentPlaceholders.First().ChildEntry.Slot, typeof(string), null, System.Globalization.CultureInfo.InvariantCulture));
                }
                else if (SelectedComponentPlaceholders.Count > 1)
                {
                    title = string.Format(Lang.CM_PROP_COMPONENT_PLACEHOLDER_TITLE_MULTIPLE, SelectedComponentPlaceholders.Count);
                }

                var group = new PropertyItemsGroup(
                    title,
                    "componentplaceholdergroup",
                    SelectedComponentPlaceholders.Select(x => PropertyVMFromComponentPlaceholder(x.ChildEntry)));

                yield return group;
            }
        }
        /// <summary>
        /// The single-item title uses the display name of the parameter's name taxonomy entry,
        /// called with a null argument.
        /// </summary>
        private IEnumerable<PropertyItemsGroup> ParametersToPropertyEditor()
        {
            if (SelectedParameters.Count > 0)
            {
                string title = "";
                if (SelectedParameters.Count == 1)
                {
                    title = string.Format(Lang.CM_PROP_PARAMETER_TITLE_SINGLE, SelectedParameters.First().Parameter.NameTaxonomyEntry.GetDisplayName(null));
                }
                else if (SelectedParameters.Count > 1)
                {
                    title = string.Format(Lang.CM_PROP_PARAMETER_TITLE_MULTIPLE, SelectedParameters.Count);
                }

                var group = new PropertyItemsGroup(title, "parametergroup", SelectedParameters.Select(x => PropertyVMFromParameter(x.Parameter)));
                yield return group;
            }
        }
        /// <summary>
        /// The single-item title uses the name of the reference's target component. Each item is
        /// built from the reference and its parent component.
        /// </summary>
        private IEnumerable<PropertyItemsGroup> ReferencesToPropertyEditor()
        {
            if (SelectedReferences.Count > 0)
            {
                string title = "";
                if (SelectedReferences.Count == 1)
                {
                    title = string.Format(Lang.CM_PROP_REFERENCE_TITLE_SINGLE, SelectedReferences.First().Reference.Target.Name);
                }
                else if (SelectedReferences.Count > 1)
                {
                    title = string.Format(Lang.CM_PROP_REFERENCE_TITLE_MULTIPLE, SelectedReferences.Count);
                }

                var group = new PropertyItemsGroup(title, "componentreferencesgroup",
                    SelectedReferences.Select(x => PropertyVMFromReference(x.Reference, x.ParentComponent)));

                yield return group;
            }
        }
        /// <summary>
        /// The converter is created even when it is not used, i.e. for a count above one.
        /// </summary>
        private IEnumerable<PropertyItemsGroup> ReferencePlaceholdersToPropertyEditor()
        {
            if (SelectedReferencePlaceholders.Count > 0)
            {
                var convertor = new SlotWithExtensionToStringConverter();
                string title = "";
                if (SelectedReferencePlaceholders.Count == 1)
                {
                    title = string.Format(Lang.CM_PROP_REFERENCEPLACEHOLDER_TITLE_SINGLE, convertor.Convert(SelectedReferencePlaceholders.First().Slot, typeof(string), null, System.Globalization.CultureInfo.InvariantCulture));
                }
                else if (SelectedReferencePlaceholders.Count > 1)
                {
                    title = string.Format(Lang.CM_PROP_REFERENCE_TITLE_MULTIPLE, SelectedReferencePlaceholders.Count);
                }

                var group = new PropertyItemsGroup(title, "componentreferenceplaceholdersgroup",
                    SelectedReferencePlaceholders.Select(x => PropertyVMFromReferencePlaceholder(x.Reference, x.ParentComponent)));

                yield return group;
            }
        }
        /// <summary>
        /// Yields one group of calculation items when any calculation is selected. Which object
        /// each item becomes depends on the access rules in PropertyVMFromCalculation.
        /// </summary>
        private IEnumerable<PropertyItemsGroup> CalculationsToPropertyEditor()
        {
            if (SelectedCalculations.Count > 0)
            {
                string title = "";
                if (SelectedCalculations.Count == 1)
                {
                    title = string.Format(Lang.CM_PROP_CALCULATION_TITLE_SINGLE, SelectedCalculations.First().Calculation.Name);
                }
                else if (SelectedCalculations.Count > 1)
                {
                    title = string.Format(Lang.CM_PROP_CALCULATION_TITLE_MULTIPLE, SelectedCalculations.Count);
                }

                var group = new PropertyItemsGroup(title, "calculationsgroup", SelectedCalculations.Select(x => PropertyVMFromCalculation(x.Calculation)));
                yield return group;
            }
        }
        /// <summary>
        /// Attached only to selected components of an editable list, and reacts only to
        /// AccessLocal. It refreshes the supervise, publish, calculation and parameter commands,
        /// which are a subset of those refreshed on a selection change.
        /// </summary>
        private void SelectedComponent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SimComponent.AccessLocal))
            {
                SuperviseCommand.RaiseExecuteChanged();
                PublishCommand.RaiseExecuteChanged();

                AddCalculationCommand.RaiseExecuteChanged();

                NotifyPropertyChanged("CanAddParameter");

                AddDoubleParameterCommand.RaiseExecuteChanged();
                AddStringParameterCommand.RaiseExecuteChanged();
                AddIntegerParameterCommand.RaiseExecuteChanged();
                AddBoolParameterCommand.RaiseExecuteChanged();
                AddEnumParameterCommand.RaiseExecuteChanged();
                ConvertToDoubleParameterCommand.RaiseExecuteChanged();
                ConvertToIntParameterCommand.RaiseExecuteChanged();
                ConvertToBoolParameterCommand.RaiseExecuteChanged();
                ConvertToStringParameterCommand.RaiseExecuteChanged();
            }
        }

        private object PropertyVMFromComponent(SimComponent comp)
        {
            // The lambda is the factory the type descriptor uses to build one
            // ComponentPropertyDescriptor per property; usersManager is passed on to each
            // descriptor.
            return new PropertyEditorTypeDescriptor<ComponentPropertyVM>(new ComponentPropertyVM(comp, this.IsReadOnlyList, this, usersManager),
                (prop, val) => new ComponentPropertyDescriptor(prop, val, usersManager));
        }

        private object PropertyVMFromParameter(SimBaseParameter parameter)
        {
            // The type checks are separate ifs, not else-ifs. A parameter of none of the five
            // types leaves res null, and it is wrapped as it is.
            BaseParameterPropertyVM res = null;
            if (parameter is SimDoubleParameter) { res = new DoubleParameterPropertyVM(parameter as SimDoubleParameter, IsReadOnlyList, mainWindowVM, usersManager); }
            if (parameter is SimStringParameter) { res = new StringParameterPropertyVM(parameter as SimStringParameter, IsReadOnlyList, mainWindowVM, usersManager); }
            if (parameter is SimBoolParameter) { res = new BoolParameterPropertyVM(parameter as SimBoolParameter, IsReadOnlyList, mainWindowVM, usersManager); }
            if (parameter is SimIntegerParameter) { res = new IntegerParameterPropertyVM(parameter as SimIntegerParameter, IsReadOnlyList, mainWindowVM, usersManager); }
            if (parameter is SimEnumParameter) { res = new EnumParameterPropertyVM(parameter as SimEnumParameter, IsReadOnlyList, mainWindowVM, usersManager); }

            // Every parameter kind is exposed through the common BaseParameterPropertyVM
            // descriptor type, with ParameterPropertyDescriptor as its per-property factory.
            return new PropertyEditorTypeDescriptor<BaseParameterPropertyVM>(res,
                (prop, val) => new ParameterPropertyDescriptor(prop, val, usersManager));
        }

        private object PropertyVMFromComponentPlaceholder(SimChildComponentEntry placeholder)
        {
            // The placeholder viewmodel gets only the read-only flag. The users manager reaches
            // only the property descriptors.
            return new PropertyEditorTypeDescriptor<ComponentPlaceholderPropertyVM>(new ComponentPlaceholderPropertyVM(placeholder, this.IsReadOnlyList),
                (prop, val) => new ComponentPropertyDescriptor(prop, val, usersManager));
        }
        private object PropertyVMFromReference(SimComponentReference reference, SimComponent parentComponent)
        {
            // The reference viewmodel gets the parent component and the users manager along with
            // the read-only flag.
            return new PropertyEditorTypeDescriptor<ComponentReferencePropertyVM>(
                new ComponentReferencePropertyVM(reference, parentComponent, this.IsReadOnlyList, usersManager),
                (prop, val) => new ComponentPropertyDescriptor(prop, val, usersManager));
        }
        private object PropertyVMFromReferencePlaceholder(SimComponentReference reference, SimComponent parentComponent)
        {
            // Like the reference case, but the placeholder viewmodel is built without the users
            // manager.
            return new PropertyEditorTypeDescriptor<ComponentReferencePlaceholderPropertyVM>(
                new ComponentReferencePlaceholderPropertyVM(reference, parentComponent, this.IsReadOnlyList),
                (prop, val) => new ComponentPropertyDescriptor(prop, val, usersManager));
        }
        private object PropertyVMFromCalculation(SimCalculation calculation)
        {
            // Calculations skip the PropertyEditorTypeDescriptor wrapper. When the list is
            // read-only, or the current user lacks Write access on the calculation's component,
            // the viewmodel is wrapped in a ReadonlyTypeDescriptor; otherwise the bare viewmodel
            // is returned.
            var vm = new CalculationPropertyVM(calculation, this, usersManager, this.ServiceProvider);
            if (this.IsReadOnlyList || !calculation.Component.HasAccess(usersManager.CurrentUser, SimComponentAccessPrivilege.Write))
                return new ReadonlyTypeDescriptor<CalculationPropertyVM>(vm);
            else
                return vm;
        }

        /// <summary>
        /// Gets all selected viewmodels and their descendants. 
        /// </summary>
        /// <returns></returns>
        private IList<BaseComponentListVM> GetSelectedVMs()
        {
            // One shared list is filled by each root in turn, so the result follows the order of
            // Components and then each root's own traversal.
            var resultList = new List<BaseComponentListVM>();

            this.Components.ForEach(x => x.GetSelectedChildren(resultList));

            return resultList;
        }


        /// <summary>
        /// Deselects all items.
        /// </summary>
        public void DeselectAll()
        {
            // Turning the flag off makes each IsSelected = false below skip the rebuild in
            // OnSelectionChanged. ToList iterates a copy, so the loop is not tied to
            // SelectedObjects while items are being deselected.
            this.handleSelectionChanged = false;
            SelectedObjects.ToList().ForEach(x => x.IsSelected = false);
            this.handleSelectionChanged = true;

            // One rebuild runs with reason Ctrl. Ctrl passes the guard and is not SingleMouse, so
            // when ShowProperties is on the property groups are rebuilt from the now empty
            // selection.
            this.OnSelectionChanged(MultiSelectionChangedReason.Ctrl);
        }

        /// <summary>
        /// Deselects the specified item and, if it is a ComponentVM, all of its children
        /// </summary>
        private void DeselectAll(BaseComponentListVM root)
        {
            root.IsSelected = false;
            // Recursion goes only through component viewmodels; any other node type ends its
            // branch here. For example, a component holding a child component holding a parameter
            // is cleared at all three levels.
            if (root is ComponentListComponentVM)
            {
                ((ComponentListComponentVM)root).ChildrenCollection.ForEach(x => DeselectAll(x));
            }
        }

        #endregion
    }
}
