/*
 * Shows the instances of one component, grouped by the instance types of their placements, and
 * keeps that list in step with the component. The constructor builds the groups from the
 * component's current instances, wraps them in a sorted and filtered view, and subscribes to the
 * component's instance collection and name changes, so added or removed instances flow through
 * AddItem and RemoveItem. Selection lives on the group, instance and placement view models, and
 * the widget collects it when needed: OnDeleteCommand removes the selected objects from the model,
 * while OnSelectionChanged turns them into property groups. Filter pushes a filter and a highlight
 * regex down to every group before refreshing the view, and Dispose detaches the event handlers
 * and disposes the groups.
 */
using ComponentBuilder.ViewNEW.MainWindowContent;
using ComponentBuilder.ViewNEW.SimNetworkEditor;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Data;
using System.Xml.Linq;

namespace ComponentBuilder.ViewNEW.InstanceViewer
{
    public class InstanceViewerWidgetVM : BaseDockWidgetVM
    {
        #region Commands
        /// <summary>
        /// Created in the constructor as an LCommand that ignores its parameter and runs
        /// OnDeleteCommand on the current selection.
        /// </summary>
        public System.Windows.Input.ICommand DeleteCommand { get; }
        #endregion

        #region Model
        /// <summary>
        /// MainWindowVM
        /// </summary>
        private ComponentBuilder.ViewNEW.MainWindowContent.MainWindowVM MainWindowVM { get; set; }

        /// <summary>
        /// The displayed component
        /// </summary>
        public SimComponent Component { get; }

        /// <summary>
        /// Collection of elements grouped by instance type
        /// </summary>
        public ObservableCollection<InstanceViewerGroupVM> Groups { get; } = new ObservableCollection<InstanceViewerGroupVM>();

        /// <summary>
        /// View for the groups
        /// </summary>
        public ICollectionView GroupsView { get; private set; }

        /// <summary>
        /// True if any item is listed
        /// </summary>
        public bool HasItems => Groups.Any();

        /// <summary>
        /// The current filter
        /// </summary>
        public IFilter CurrentFilter { get; private set; }

        /// <summary>
        /// The highlight regex.
        /// If set, parts of the names, which are matching this regex are highlighted
        /// </summary>
        public Regex HighlightRegex
        {
            get => highlightRegex;
            set
            {
                highlightRegex = value;
                // Raised on every assignment, even when the same regex is set again.
                NotifyPropertyChanged(nameof(HighlightRegex));
            }
        }
        private Regex highlightRegex = null;
        #endregion

        public InstanceViewerWidgetVM(SimComponent component, IServicesProvider servicesProvider, ComponentBuilder.ViewNEW.MainWindowContent.MainWindowVM mainWindowVM)
            : base(nameof(InstanceViewerWidgetVM), servicesProvider)
        {
            Title = String.Format(SIMULTAN.Lang.CM_INSTANCEVIEWER_TITLE, component.Name);
            this.Component = component;

            // Fills Groups from the instances present now, and later changes arrive through
            // Instances_CollectionChanged, which is subscribed below.
            UpdateAll();

            // The default view is shared by every binding to Groups, so the sort and filter set
            // here apply wherever Groups is shown.
            this.GroupsView = CollectionViewSource.GetDefaultView(this.Groups) as ListCollectionView;
            GroupsView.SortDescriptions.Add(new SortDescription(nameof(InstanceViewerGroupVM.InstanceType), ListSortDirection.Ascending));
            // Hides groups whose IsMatch is false, and existing groups are checked again when
            // Filter calls Refresh.
            GroupsView.Filter = ViewFilter;

            MainWindowVM = mainWindowVM;

            // Both handlers are removed again in Dispose, because otherwise the component's events
            // would keep this widget reachable.
            this.Component.Instances.CollectionChanged += Instances_CollectionChanged;
            this.Component.PropertyChanged += Component_PropertyChanged;

            DeleteCommand = new LCommand(x => OnDeleteCommand());
        }

        #region Component Event Handlers
        private void Component_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Keeps the widget title in step with renames of the component.
            if (e.PropertyName == nameof(SimComponent.Name))
            {
                this.Title = String.Format(SIMULTAN.Lang.CM_INSTANCEVIEWER_TITLE, this.Component.Name);
            }
        }

        private void Instances_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled, so Reset, Replace or Move actions raise
            // NotImplementedException.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var newInstance in e.NewItems.OfType<SimComponentInstance>())
                    {
                        AddItem(newInstance);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var oldInstance in e.OldItems.OfType<SimComponentInstance>())
                    {
                        RemoveItem(oldInstance);
                    }
                    break;
                default:
                    throw new NotImplementedException("Operation not implemented");
            }
        }
        #endregion

        public static string GenerateKey(SimComponent component)
        {
            // Joins both ids, so components that differ in either id get different keys.
            return "InstanceViewerWidget" + component.GlobalID.ToString() + component.Id.ToString();
        }

        #region Init
        private void UpdateAll()
        {
            // Clears first, so calling it again does not duplicate groups.
            Groups.Clear();
            foreach (var instance in Component.Instances)
            {
                AddItem(instance);
            }
        }

        private void AddItem(SimComponentInstance instance)
        {
            // An instance gets one view model per distinct instance type among its placements, so
            // it can appear in several groups. For example, placements of types A, A and B give
            // two view models, one in group A and one in group B. An instance without placements
            // is not listed at all.
            foreach (var instanceType in instance.Placements.Select(x => x.InstanceType).Distinct())
            {
                var vm = new InstanceViewerInstanceVM(instance, this, ServiceProvider);
                var group = Groups.FirstOrDefault(x => x.InstanceType == instanceType);

                // Groups are created on the first instance of a type. HasItems changes only when
                // the group count does, so it is raised here and in RemoveItem.
                if (group == null)
                {
                    group = new InstanceViewerGroupVM(instanceType, this, ServiceProvider);
                    Groups.Add(group);

                    NotifyPropertyChanged(nameof(HasItems));
                }

                group.Instances.Add(vm);
            }
        }

        private void RemoveItem(SimComponentInstance instance)
        {
            // Iterates backwards because empty groups are removed from Groups inside the loop.
            for (int i = Groups.Count - 1; i >= 0; i--)
            {
                var group = Groups[i];
                // Removes every view model of this instance in the group and disposes each removed
                // one.
                group.Instances.RemoveWhere(x => x.Instance == instance, x => x.Dispose());

                // A group left without instances is disposed and dropped, so no empty group stays
                // listed.
                if (group.Instances.Count == 0)
                {
                    group.Dispose();
                    Groups.Remove(group);

                    NotifyPropertyChanged(nameof(HasItems));
                }
            }
        }
        #endregion

        #region Filter
        /// <summary>
        /// Sets the filter
        /// </summary>
        /// <param name="filter">The filter</param>
        /// <param name="highlightRegex">The highlight regex</param>
        public void Filter(IFilter filter, Regex highlightRegex)
        {
            this.CurrentFilter = filter;
            this.HighlightRegex = highlightRegex;

            foreach (var group in Groups)
            {
                // Every group receives the new filter and regex before Refresh, so the view
                // re-evaluates ViewFilter after all groups are updated.
                group.Filter(this.CurrentFilter, this.HighlightRegex);
            }

            this.GroupsView.Refresh();
        }

        private bool ViewFilter(object obj)
        {
            // Objects other than groups are always rejected.
            return (obj is InstanceViewerGroupVM group && group.IsMatch);
        }
        #endregion

        #region Commands
        private void OnDeleteCommand()
        {
            // Get selected items
            var selectedItems = new List<BaseInstanceListItemVM>();
            // Each group appends its selected items, which can be instances or placements, into
            // the shared list.
            Groups.ForEach(x => x.GetSelectedItems(selectedItems));

            // Remove duplicate placements, if their instance is selected as well
            var selectedInstances = selectedItems.OfType<InstanceViewerInstanceVM>().Select(x => x.Instance).ToHashSet();
            for (int i = selectedItems.Count - 1; i >= 0; i--)
            {
                // Check if instance is selected
                if (selectedItems[i] is InstanceViewerPlacementVM placementVM
                    && selectedInstances.Contains(placementVM.Placement.Instance))
                {
                    selectedItems.RemoveAt(i);
                }
            }

            // Remove selected objects
            foreach (var item in selectedItems)
            {
                switch (item)
                {
                    case InstanceViewerInstanceVM instanceVM:
                        // Removing the instance from the component's Instances raises
                        // Instances_CollectionChanged, which takes out the matching view models
                        // through RemoveItem.
                        instanceVM.Instance.Component.Instances.Remove(instanceVM.Instance);
                        break;
                    case InstanceViewerPlacementVM placementVM:
                        // Removes only this placement, and the instance stays in the component.
                        placementVM.Placement.Instance.Placements.Remove(placementVM.Placement);
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Selects all instances, placed on the specified geometries
        /// </summary>
        /// <param name="geometries">The geometries</param>
        public void SelectGeometries(IEnumerable<BaseGeometry> geometries)
        {
            // Although the geometries are hashed, matching below uses Any on file key and geometry
            // id rather than a reference lookup.
            var hashedGeometries = geometries.ToHashSet();

            foreach (var group in Groups)
            {
                // Every group, instance and placement is deselected first, so only matching
                // placements stay selected afterwards.
                group.IsSelected = false;
                foreach (var instance in group.Instances)
                {
                    instance.IsSelected = false;
                    foreach (var placement in instance.Placements)
                    {
                        placement.IsSelected = false;
                        // Only geometry placements can match. The key of the geometry's model file
                        // must equal the placement's FileId, and the geometry's Id must equal its
                        // GeometryId.
                        if (placement is InstanceViewerGeometryPlacementVM gp
                            && hashedGeometries.Any(x => x.ModelGeometry.Model.File.Key == gp.GeometryPlacement.FileId && x.Id == gp.GeometryPlacement.GeometryId))
                        {
                            placement.IsSelected = true;

                            // Expands the path down to each match so that it becomes visible,
                            // while expansion elsewhere is left as it was.
                            placement.IsExpanded = true;
                            instance.IsExpanded = true;
                            group.IsExpanded = true;
                        }
                    }
                }
            }

            // Rebuilds the property groups for the new selection.
            OnSelectionChanged();
        }

        /// <summary>
        /// Called whenever the selection is changed
        /// </summary>
        public void OnSelectionChanged()
        {
            var selectedItems = new List<BaseInstanceListItemVM>();
            Groups.ForEach(x => x.GetSelectedItems(selectedItems));

            var properties = new List<ComponentInstanceTypeDescriptor>();
            var listProperties = new List<ComponentInstanceTypeDescriptor>();
            // Instances go to properties, and geometry and network placements go to
            // listProperties, while other item types are ignored.
            foreach (var item in selectedItems)
            {
                switch (item)
                {
                    case InstanceViewerInstanceVM instanceVM:
                        // Add properties of component instances
                        var newInstanceVM = new InstancePropertyVM(instanceVM.Instance);
                        properties.Add(new ComponentInstanceTypeDescriptor(instanceVM.Instance, SIMULTAN.Lang.CM_INSTANCEVIEWER_PROP_CATEGORY_PROPERTIES, newInstanceVM, true, this));
                        break;
                    case InstanceViewerGeometryPlacementVM geoVM:
                        // Add properties of geometry placements
                        var newGeoPlacementVM = new GeometryPlacementPropertyVM(geoVM.GeometryPlacement);
                        listProperties.Add(new ComponentInstanceTypeDescriptor(geoVM.GeometryPlacement.Instance, SIMULTAN.Lang.CM_INSTANCEVIEWER_PROP_CATEGORY_PROPERTIES, newGeoPlacementVM, true, this));
                        break;
                    case InstanceViewerSimNetworkPlacementVM simVM:
                        var newSimPlacementVM = new SimNetworkPlacementPropertyVM(simVM.NetworkPlacement);
                        listProperties.Add(new ComponentInstanceTypeDescriptor(simVM.NetworkPlacement.Instance, SIMULTAN.Lang.CM_INSTANCEVIEWER_PROP_CATEGORY_PROPERTIES, newSimPlacementVM, true, this));
                        break;
                }
            }

            List<PropertyItemsGroup> propertyGroups = new List<PropertyItemsGroup>();
            // One factory instance is shared by both property groups.
            InstanceParameterPropertyItemFactory factory = new InstanceParameterPropertyItemFactory();
            if (properties.Any())
            {
                string title = "";
                // For example, one selected instance gives the single title with its name, and
                // three give the multiple title with the count 3.
                if (properties.Count == 1) title = String.Format(SIMULTAN.Lang.CM_PROP_INSTANCE_TITLE_SINGLE, properties.First().Instance.Name);
                else if (properties.Count > 1) title = String.Format(SIMULTAN.Lang.CM_PROP_INSTANCE_TITLE_MULTIPLE, properties.Count);

                var group = new PropertyItemsGroup(title, "instanceviewerinstancegroup", properties);
                group.PropertyItemsFactory = factory;

                propertyGroups.Add(group);
            }
            // Geometry and network placements share this group and its titles.
            if (listProperties.Any())
            {
                string title = "";
                if (listProperties.Count == 1) title = SIMULTAN.Lang.CM_PROP_GEOPLACEMENT_TITLE_SINGLE;
                else title = String.Format(SIMULTAN.Lang.CM_PROP_GEOPLACEMENT_TITLE_MULTIPLE, listProperties.Count);

                var group = new PropertyItemsGroup(title, "instanceviewergeoplacementgroup", listProperties);
                group.PropertyItemsFactory = factory;

                propertyGroups.Add(group);
            }
            // Set to null rather than an empty list when nothing is selected.
            if (propertyGroups.Any())
                PropertyGroups = propertyGroups;
            else
                PropertyGroups = null;
        }

        /// <summary>
        /// Goes to the specified placements in the geometry viewer
        /// </summary>
        /// <param name="placements">The placements</param>
        public void GoToPlacements(IEnumerable<SimInstancePlacement> placements)
        {
            var project = this.Component.Factory.ProjectData;

            // Distinct, so each geometry file is opened at most once even when many placements
            // refer to it.
            var geometryResourceIds = placements.OfType<SimInstancePlacementGeometry>().Select(x => x.FileId).Distinct();

            var am = project.AssetManager;
            var geometryViewerService = ServiceProvider.GetService<IGeometryViewerService>();

            // Open geometry viewers if they are not currently open
            foreach (var resourceId in geometryResourceIds)
            {
                var file = am.GetResource(resourceId) as ResourceFileEntry;

                // Ids that do not resolve to a ResourceFileEntry are skipped.
                if (file != null)
                {
                    var geometryViewerInstance = geometryViewerService.Open(file, OpenMode.SelectOpenInstance, project);
                    // Focus is skipped if Open returns null.
                    geometryViewerInstance?.Focus();
                }
            }

            // Tracks the editors that have already received a selection during this call.
            HashSet<SimNetworkEditorWidgetVM> openedEditors = new HashSet<SimNetworkEditorWidgetVM>();
            foreach (var simNetworkPlacement in placements.OfType<SimInstancePlacementSimNetwork>())
            {
                // Open network editor if it is not yet open
                var editorService = ServiceProvider.GetService<IEditorWidgetService>();
                // Editors are looked up by the placement's parent network, so several placements
                // in one network share one editor.
                var existingEditor = editorService.Find(simNetworkPlacement.NetworkElement.ParentNetwork) as SimNetworkEditorWidgetVM;
                if (existingEditor == null)
                {
                    // Created and registered only when no editor for the network is open, and
                    // otherwise the existing one is focused.
                    existingEditor = new SimNetworkEditorWidgetVM(ServiceProvider, simNetworkPlacement.NetworkElement.ParentNetwork, MainWindowVM);
                    editorService.Open(simNetworkPlacement.NetworkElement.ParentNetwork, existingEditor);
                }
                else
                {
                    existingEditor.IsFocused = true;
                }

                // Select element in editor
                // Make sure that the first element is focused, but not scrolled to
                bool scrollTo = !openedEditors.Contains(existingEditor);
                // The first placement for an editor passes false as the second argument and later
                // ones pass true. For example, three placements in one network give false, true
                // and true.
                existingEditor.SelectElement(simNetworkPlacement.NetworkElement as ISimNetworkElement, !scrollTo);
                if (scrollTo)
                    openedEditors.Add(existingEditor);
            }

            // Select geometries
            geometryViewerService.Select(placements.OfType<SimInstancePlacementGeometry>()
                .Select(x => (x.FileId, x.GeometryId)), false);
        }

        protected override void Dispose(bool disposing)
        {
            // The guard makes the unsubscription and group disposal run once, and base.Dispose is
            // called in either case.
            if (!IsDisposed)
            {
                this.Component.Instances.CollectionChanged -= Instances_CollectionChanged;
                this.Component.PropertyChanged -= Component_PropertyChanged;

                // Unregister event handlers for groups
                this.Groups.ForEach(x => x.Dispose());
            }

            base.Dispose(disposing);
        }
    }
}
