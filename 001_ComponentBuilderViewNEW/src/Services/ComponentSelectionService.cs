/*
 * Shows modal selection dialogs over the current project for picking one component, several
 * components or one parameter. The single and multiple component calls share one routine that
 * differs only in the list's selection mode, and the single call keeps just the first result. Each
 * dialog's view model is built, given filters and a preselection, shown with the chosen owner and
 * read after it closes. It is then disposed, whether the user confirmed or cancelled. No open
 * project means no dialog and a null result.
 */
using ComponentBuilder.ViewNEW.Components;
using ComponentBuilder.ViewNEW.Components.ComponentSelection;
using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.Filter;
using ComponentBuilder.ViewNEW.Components.Parameters;
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.Components;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Services;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.Services
{
    /// <summary>
    /// Service for selecting a <see cref="SimComponent"/>
    /// </summary>
    public class ComponentSelectionService : IComponentSelectionService
    {
        Window defaultOwner;
        MainWindowVM mainWindowVM;

        /// <summary>
        /// Creates a new <see cref="ComponentSelectionService"/>
        /// </summary>
        /// <param name="mainWindowVM">The main window VM</param>
        /// <param name="defaultOwner">The default owner of the selection dialog</param>
        public ComponentSelectionService(MainWindowVM mainWindowVM, Window defaultOwner)
        {
            this.defaultOwner = defaultOwner;
            this.mainWindowVM = mainWindowVM;
        }

        /// <inheritdoc/>
        public SimComponent SelectComponent(IEnumerable<IFilter<SimComponent>> filters,
            SimComponent currentComponent = null, Window owner = null)
        {
            // A null result from the shared routine passes through as null; otherwise the first
            // selected component is returned, or null if nothing was selected.
            var selection = SelectComponentsInternal(filters, SelectionMode.Single, currentComponent, owner);

            return selection?.FirstOrDefault();
        }

        /// <inheritdoc/>
        public IEnumerable<SimComponent> SelectComponents(IEnumerable<IFilter<SimComponent>> filters,
            SimComponent currentComponent = null, Window owner = null)
        {
            // Returns null, not an empty sequence, when no project is open or the dialog is
            // cancelled.
            return SelectComponentsInternal(filters, SelectionMode.Multiple, currentComponent, owner);
        }

        /// <summary>
        /// Performs the selection.
        /// </summary>
        /// <param name="filters">The filters applied on the available <see cref="SimComponent"/></param>
        /// <param name="selectionMode">The selection mode (single or multiple)</param>
        /// <param name="currentComponent">The pre-selected component</param>
        /// <param name="owner">The parent window of the selection dialog</param>
        /// <returns>The list of selected components, null if no components were selected or the selection was cancelled.</returns>
        private IEnumerable<SimComponent> SelectComponentsInternal(IEnumerable<IFilter<SimComponent>> filters,
            SelectionMode selectionMode = SelectionMode.Single, SimComponent currentComponent = null, Window owner = null)
        {
            if (!mainWindowVM.IsProjectOpen)
                return null;

            ComponentSelectionDialogVM vm = new ComponentSelectionDialogVM(mainWindowVM.CurrentProject, mainWindowVM)
            {
                GenerationFilter = new ComponentOnlyGenerationFilter(),
                CurrentComponent = currentComponent,
                SelectionMode = selectionMode
            };

            if (filters != null)
            {
                // Each new filter wraps the caller's filter and the chain built so far; the
                // outermost one becomes both the additional filter and the selection filter, and
                // an empty sequence leaves both null.
                ComponentListComponentFilter combinedFilter = null;
                foreach (var filter in filters)
                { combinedFilter = new ComponentListComponentFilter(filter, combinedFilter); }

                vm.AdditionalFilter = combinedFilter;
                vm.SelectionFilter = combinedFilter;
            }

            // A caller-supplied owner takes precedence over the window given at construction.
            var window = defaultOwner;
            if (owner != null) window = owner;

            ComponentSelectionDialog dlg = new ComponentSelectionDialog(vm)
            {
                Owner = window
            };

            if (dlg.ShowWindowDialog().GetValueOrDefault())
            {
                // Each selected list entry is mapped to its component; the view model is disposed
                // on this path and on the cancelled one alike.
                var selection = vm.ComponentListVM.SelectedComponents;
                vm.Dispose();
                return selection?.Select(x => x.Component);
            }
            else
            {
                vm.Dispose();
            }

            return null;
        }

        /// <inheritdoc/>
        public SimBaseParameter SelectParameter(IEnumerable<IFilter<SimBaseParameter>> filters, SimBaseParameter currentParameter = null, Window owner = null)
        {
            if (!mainWindowVM.IsProjectOpen)
                return null;

            ComponentSelectionDialogVM vm = new ComponentSelectionDialogVM(mainWindowVM.CurrentProject, mainWindowVM)
            {
                GenerationFilter = new ParameterGenerationFilter(),
                CurrentParameter = currentParameter,
            };

            // Caller filters are chained over component list entries rather than over components;
            // with no filters the chain stays null.
            IFilter<BaseComponentListVM> combinedFilter = null;
            if (filters != null)
            {
                foreach (var filter in filters)
                { combinedFilter = new ComponentListFilter(null, filter, combinedFilter); }
            }

            // The selection filter is always the parameter filter, whatever the caller passes, so
            // the caller's filters reach the dialog only through the additional filter.
            vm.SelectionFilter = new ComponentListParameterFilter();
            vm.AdditionalFilter = combinedFilter;

            var window = defaultOwner;
            if (owner != null) window = owner;

            ComponentSelectionDialog dlg = new ComponentSelectionDialog(vm)
            {
                Owner = window
            };

            if (dlg.ShowWindowDialog().GetValueOrDefault())
            {
                // Only the first selected parameter is returned, or null when none is selected.
                var param = vm.ComponentListVM.SelectedParameters.FirstOrDefault();
                vm.Dispose();
                return param?.Parameter;
            }
            else
            {
                vm.Dispose();
            }

            return null;
        }
    }
}
