/*
 * Extends the component selection view model so the dialog also shows the instances of the
 * selected component. When a new ComponentListVM is announced through PropertyChanged, the handler
 * subscribes to that list's SelectionChanged. Each non-empty selection then replaces
 * InstanceViewerVM with a fresh viewer for the first selected component. That change is announced
 * so the bound view switches to the new viewer. The main window view model supplies project data
 * to each viewer.
 */
using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.Filter;
using ComponentBuilder.ViewNEW.Components.InstanceViewer;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.Components.ComponentSelection
{
    /// <summary>
    /// Viewmodel of the <see cref="ComponentInstanceSelectionDialog"/>
    /// </summary>
    public class ComponentInstanceSelectionDialogVM : ComponentSelectionDialogVM
    {
        private SimUsersManager userManager;
        private IServicesProvider servicesProvider;

        /// <summary>
        /// Kept so that instance viewers can be built later; its ProjectData is read on every
        /// non-empty selection change.
        /// </summary>
        private MainWindowContent.MainWindowVM mainWindow;

        #region View Model

        /// <summary>
        /// The ViewModel responsible for displaying the selected component's instances
        /// </summary>
        public InstanceViewerWidgetVM InstanceViewerVM { get; set; }
        #endregion


        /// <summary>
        /// Creates a new instance of <see cref="ComponentInstanceSelectionDialogVM"/>
        /// </summary>
        /// <param name="userManager">The user manager</param>
        /// <param name="servicesProvider">The services provider</param>
        /// <param name="rootProject">The root project</param>
        /// <param name="mainVM">The main window viewmodel</param>
        public ComponentInstanceSelectionDialogVM(SimUsersManager userManager, IServicesProvider servicesProvider, HierarchicalProject rootProject, MainWindowContent.MainWindowVM mainVM)
            : base(rootProject,mainVM)
        {
            this.mainWindow = mainVM;
            this.userManager = userManager;
            this.servicesProvider = servicesProvider;

            // ComponentListVM can be replaced, so listening to its change notification lets the
            // selection handler be attached to each new list.
            this.PropertyChanged += ComponentInstanceSelectionDialogVM_PropertyChanged;
        }

        private void ComponentInstanceSelectionDialogVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ComponentListVM) && ComponentListVM != null)
            {
                ComponentListVM.SelectionChanged += ComponentListVM_SelectionChanged;
            }
        }

        private void ComponentListVM_SelectionChanged(object sender, EventArgs e)
        {
            // With an empty selection the previous InstanceViewerVM is kept. With several selected
            // components, only the first one's instances are shown.
            if (ComponentListVM.SelectedComponents.Count > 0)
            {
                InstanceViewerVM = new InstanceViewerWidgetVM(ComponentListVM.SelectedComponents.FirstOrDefault().Component, mainWindow, mainWindow.ProjectData, servicesProvider);
                NotifyPropertyChanged(nameof(InstanceViewerVM));
            }
        }
    }
}
