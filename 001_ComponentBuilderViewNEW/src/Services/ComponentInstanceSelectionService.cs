/*
 * Opens a modal dialog over the current project so the user can pick a component instance, and
 * hands back what was picked. The caller's filters restrict which components are listed and which
 * may be selected. The component of the current instance is preselected. The dialog's owner is the
 * window passed in, or else the one given at construction.
 */
using ComponentBuilder.ViewNEW.Components.ComponentSelection;
using ComponentBuilder.ViewNEW.Components.Filter;
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.Components;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Services;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.Services
{
    /// <summary>
    /// Service for selecting an <see cref="SimComponentInstance"/>
    /// </summary>
    public class ComponentInstanceSelectionService : IComponentInstanceSelectionService
    {
        Window defaultOwner;
        MainWindowVM mainWindowVM;

        /// <summary>
        /// Creates a new <see cref="ComponentInstanceSelectionService"/>
        /// </summary>
        /// <param name="mainWindowVM">The main window VM</param>
        /// <param name="defaultOwner">The default owner of the selection dialog</param>
        public ComponentInstanceSelectionService(MainWindowVM mainWindowVM, Window defaultOwner)
        {
            this.defaultOwner = defaultOwner;
            this.mainWindowVM = mainWindowVM;
        }

        /// <inheritdoc/>
        public SimComponentInstance SelectComponentInstance(IEnumerable<IFilter<SimComponent>> filters,
            SimComponentInstance currentInstance = null, Window owner = null)
        {
            // Without an open project there is nothing to choose from, so no dialog is shown and
            // null comes back.
            if (!mainWindowVM.IsProjectOpen)
                return null;

            SimComponent currentComponent = null;

            if (currentInstance != null)
                currentComponent = currentInstance.Component;

            ComponentInstanceSelectionDialogVM vm = new ComponentInstanceSelectionDialogVM(mainWindowVM.ProjectData.UsersManager, mainWindowVM.ServiceProvider, mainWindowVM.CurrentProject, mainWindowVM)
            {
                GenerationFilter = new ComponentOnlyGenerationFilter(),
                CurrentComponent = currentComponent,
            };

            if (filters != null)
            {
                // Each new filter wraps the caller's filter together with the chain built so far,
                // so the last one created holds all of them; an empty sequence leaves this null.
                ComponentListComponentFilter combinedFilter = null;
                foreach (var filter in filters)
                { combinedFilter = new ComponentListComponentFilter(filter, combinedFilter); }

                vm.AdditionalFilter = combinedFilter;
                vm.SelectionFilter = combinedFilter;
            }

            var window = defaultOwner;
            if (owner != null) window = owner;

            ComponentInstanceSelectionDialog dlg = new ComponentInstanceSelectionDialog(vm)
            {
                Owner = window
            };

            if (dlg.ShowWindowDialog().GetValueOrDefault())
            {
                // Only the first selected geometry entry counts; with none selected, or when the
                // dialog is cancelled, the result is null.
                var geoRelation = vm.InstanceViewerVM.SelectedGeometryInstances.FirstOrDefault();
                return geoRelation?.GeometricRelation;
            }

            return null;
        }
    }
}
