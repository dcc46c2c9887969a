using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.Components;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ComponentBuilder.ViewNEW.Components.ComponentSelection
{
    /// <summary>
    /// ViewModel for a dialog to select one or more components
    /// </summary>
    public class ComponentSelectionDialogVM : ViewModelBase
    {
        private MainWindowVM mainWindowVM;

        private IFilter currentFilter;
        private Regex currentHighlightRegex;

        private ReadOnlyComponentListVM componentListVM;
        /// <summary>
        /// The <see cref="ReadOnlyComponentListVM"/> of the selected project
        /// </summary>
        public ReadOnlyComponentListVM ComponentListVM
        {
            get => this.componentListVM;
            private set
            {
                // The list stored here is the only one kept for reuse; a different non-null list
                // disposes the previously kept one, so at most one cached list stays alive besides
                // the current one.
                if (this.componentListVM != value)
                {
                    this.componentListVM = value;

                    if (value != null)
                    {
                        // Assigning the same cached list again (on reselecting the last project)
                        // must not dispose it, or the dialog would show a disposed list.
                        if (this.lastSelectedProjectComponentList != value)
                        { this.lastSelectedProjectComponentList?.Dispose(); }

                        this.lastSelectedProjectComponentList = value;
                    }

                    this.NotifyPropertyChanged(nameof(ComponentListVM));
                }
            }
        }

        /// <summary>
        /// A list of all projects
        /// </summary>
        public List<ProjectVM> Projects { get; }

        private ProjectVM selectedProject;
        private ProjectVM lastSelectedProject;
        private ReadOnlyComponentListVM lastSelectedProjectComponentList;

        /// <summary>
        /// The currently selected project
        /// </summary>
        public ProjectVM SelectedProject
        {
            get => this.selectedProject;
            set
            {
                if (this.selectedProject != value)
                {
                    this.selectedProject = value;
                    this.NotifyPropertyChanged(nameof(SelectedProject));

                    // Reuse the component list if the project has been selected before.
                    if (this.lastSelectedProject == value)
                    {
                        this.ComponentListVM = this.lastSelectedProjectComponentList;
                    }
                    else if (value != null)
                    {
                        if (value != null)
                        {
                            // Expand and apply filters
                            value.IsExpanded = true;

                            // A new list must receive the selection filter and the current search
                            // filter before it is shown, so switching projects keeps the user's
                            // search and highlight.
                            var newComponentListVM = new ReadOnlyComponentListVM(value.Project, this.mainWindowVM, mainWindowVM.ServiceProvider, null, false, this.GenerationFilter);
                            newComponentListVM.SelectionFilter = this.SelectionFilter;
                            newComponentListVM.Filter(this.currentFilter, this.currentHighlightRegex);

                            this.ComponentListVM = newComponentListVM;

                            // The current component or parameter is revealed only when a list is
                            // newly built; a reused list keeps its own expansion and selection
                            // state.
                            this.UpdateCurrentSelection();
                        }
                    }
                    else
                    { this.ComponentListVM = null; }

                    // Selecting null keeps the last project and its list cached, so reselecting
                    // that project restores it without rebuilding.
                    if (value != null)
                    { this.lastSelectedProject = value; }

                }
            }
        }


        private IFilter<BaseComponentListVM> additionalFilter;
        /// <summary>
        /// Allows the usage of an additional filter
        /// </summary>
        public IFilter<BaseComponentListVM> AdditionalFilter
        {
            get => this.additionalFilter;
            set
            {
                this.additionalFilter = value;

                // The additional filter is applied only when no search filter is set yet; once
                // Filter has been called, a later additional filter is stored but not applied.
                if (currentFilter == null)
                {
                    currentFilter = value;
                    if (this.ComponentListVM != null)
                    { this.ComponentListVM.Filter(currentFilter, currentHighlightRegex); }
                }
            }
        }

        /// <summary>
        /// A filter for component generation
        /// </summary>
        public IFilter<Type> GenerationFilter { get; set; }


        private IFilter<BaseComponentListVM> selectionFilter;
        /// <summary>
        /// A filter for selection of components
        /// </summary>
        public IFilter<BaseComponentListVM> SelectionFilter
        {
            get => this.selectionFilter;
            set
            {
                this.selectionFilter = value;
                if (this.ComponentListVM != null)
                { this.ComponentListVM.SelectionFilter = this.SelectionFilter; }
            }
        }

        private SimComponent currentComponent;
        /// <summary>
        /// The currently selected <see cref="SimComponent"/>
        /// </summary>
        public SimComponent CurrentComponent
        {
            get => currentComponent;
            set
            {
                if (currentComponent != value)
                {
                    currentComponent = value;
                    NotifyPropertyChanged(nameof(CurrentComponent));
                }
            }
        }

        private SelectionMode selectionMode;
        /// <summary>
        /// The mode how components can be selected
        /// </summary>
        public SelectionMode SelectionMode
        {
            get => selectionMode;
            set
            {
                if (selectionMode != value)
                {
                    selectionMode = value;
                    NotifyPropertyChanged(nameof(SelectionMode));
                }
            }
        }

        private SimBaseParameter currentParameter;
        /// <summary>
        /// The currently selected <see cref="SimBaseParameter"/>
        /// </summary>
        public SimBaseParameter CurrentParameter
        {
            get => currentParameter;
            set
            {
                if (currentParameter != value)
                {
                    currentParameter = value;
                    NotifyPropertyChanged(nameof(CurrentParameter));
                }
            }
        }



        /// <summary>
        /// Creates a new instance of this class
        /// </summary>
        /// <param name="rootProject">The project whose child projects shall be displayed</param>
        /// <param name="mainVM">The main window</param>
        public ComponentSelectionDialogVM(HierarchicalProject rootProject, MainWindowVM mainVM)
        {
            if (rootProject == null)
            { throw new ArgumentNullException(nameof(rootProject)); }
            if (mainVM == null)
            { throw new ArgumentNullException(nameof(mainVM)); }

            this.mainWindowVM = mainVM;

            this.Projects = new List<ProjectVM> { new ProjectVM(rootProject) };
        }


        /// <summary>
        /// Filters the component list of the selected project
        /// </summary>
        /// <param name="filter">The filter to apply</param>
        public void Filter(IFilter filter, Regex highlightRegex)
        {
            this.currentFilter = filter;
            this.currentHighlightRegex = highlightRegex;
            this.ComponentListVM?.Filter(currentFilter, currentHighlightRegex);
        }

        private void UpdateCurrentSelection()
        {
            if (this.ComponentListVM != null)
            {
                try
                {
                    List<BaseComponentListVM> hierarchy = null;
                    // The parameter takes precedence over the component, and each is only looked
                    // up if it belongs to the selected project, since GetVMHierarchy searches only
                    // this list.
                    if (this.currentParameter != null && this.SelectedProject.Project.IsInProject(this.currentParameter))
                    { hierarchy = this.ComponentListVM.GetVMHierarchy(this.currentParameter); }
                    else if (this.currentComponent != null && this.SelectedProject.Project.IsInProject(this.currentComponent))
                    { hierarchy = this.ComponentListVM.GetVMHierarchy(this.currentComponent); }

                    if (hierarchy != null)
                    {
                        // Every ancestor except the last entry is expanded so the target row
                        // exists in the tree; the last entry is the target itself. For a hierarchy
                        // of 3 entries, indices 0 and 1 are expanded and index 2 is selected.
                        for (int i = 0; i < hierarchy.Count - 1; i++)
                        { hierarchy[i].IsExpanded = true; }

                        var currentVM = hierarchy[hierarchy.Count - 1];
                        currentVM.IsSelected = true;
                        // Scrolling is deferred to the dispatcher so it runs after the tree has
                        // created the rows for the nodes just expanded.
                        Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() => currentVM.BringIntoView()));
                    }
                }
                catch (Exception)
                {
                    //If something goes wrong deselect to be safe
                    this.ComponentListVM.DeselectAll();
                }
            }
        }


        /// <summary>
        /// Returns the project to a given component if it is defined in the project or one of its sub projects
        /// Returns null if it is not
        /// </summary>
        private ProjectVM ProjectFromComponent(ProjectVM project, SimComponent component)
        {
            if (project.Project.IsInProject(component)) //If the project contains the component return the project
            { return project; }
            else //Else search in the sub projects
            {
                foreach (ProjectVM subProject in project.ChildProjects)
                {
                    ProjectVM component_ = ProjectFromComponent(subProject, component); //If the project is found return it
                    if (component_ != null)
                    { return component_; }
                }
                return null; //If the project is not found return null
            }
        }

        /// <summary>
        /// Returns the project that contains the component that contains the given parameter
        /// Returns null if it cannot be found
        /// </summary>
        private ProjectVM ProjectFromParameter(ProjectVM project, SimBaseParameter parameter)
        {
            // A parameter without an owning component cannot be placed in any project, so no
            // project is selected.
            if (parameter.Component == null)
            { return null; }
            else
            { return ProjectFromComponent(project, parameter.Component); }
        }


        /// <summary>
        /// Initially selects a project and a component/parameter and reveals them in the list
        /// </summary>
        public void InitView()
        {
            // Select project
            if (this.currentParameter != null)
            { this.SelectedProject = ProjectFromParameter(Projects[0], currentParameter); }
            else if (this.currentComponent != null)
            { this.SelectedProject = ProjectFromComponent(Projects[0], currentComponent); }
            else
            { this.SelectedProject = Projects.First(); }

            // Reveal project
            if (this.SelectedProject != null)
            {
                this.SelectedProject.IsSelected = true;
                this.SelectedProject.IsExpanded = true;
            }

            // Called again because SelectedProject only reveals the item when it builds a new
            // list; if the project was already selected, the setter returned early.
            this.UpdateCurrentSelection();
        }

        /// <summary>
        /// Call this method when the selection of childProjectsListView is changed in the view
        /// </summary>
        public void OnSelectionChanged(SIMULTAN.UI.Controls.FastTreeView.MultiSelectionChangedReason reason)
        {
            // Clearing these makes a later project switch not jump back to the item the dialog was
            // opened with; the setters are bypassed so no change notification is raised.
            this.currentComponent = null;
            this.currentParameter = null;
            this.ComponentListVM?.OnSelectionChanged(reason);
        }


        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                // The current list is usually the cached one as well; both are disposed so a list
                // is released even when the current list is null.
                this.lastSelectedProjectComponentList?.Dispose();

                this.ComponentListVM?.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
