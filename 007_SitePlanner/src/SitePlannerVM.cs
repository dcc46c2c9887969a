/*
 * Drives a dock widget that edits one site planner project. It wraps the project's buildings in a
 * sorted, text-filtered list of building view models and keeps that list in step with the
 * project's building collection. It also mirrors the viewport's selected building into each list
 * item's selection flag and into the search text. The constructor subscribes to events on the
 * viewport, the site planner file, the component-geometry exchange and the building collection,
 * and Dispose removes those handlers and closes the project. Dropped or picked .simgeo and .gmdxf
 * resources become buildings and maps, and exchange events re-run value mapping in the viewport
 * for the affected buildings.
 */
using SIMULTAN;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.SitePlanner;
using SIMULTAN.Exchange;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using SIMULTAN.Utils.ElevationProvider;
using SitePlanner.Viewport;
using SitePlanner.ValueMapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;


namespace SitePlanner
{
    [ContextRibbonGroup(ContextualGroups.PART_Contextual_SitePlanner)]
    public class SitePlannerVM : BaseDockWidgetVM
    {
        public SitePlannerViewportWidgetVM ViewportVM { get; private set; }

        public SitePlannerProject SitePlannerProject { get; private set; }
        public ValueMappingToolVM ValueMappingTool { get; }
        public ValueMappingWidgetVM ValueMappingWidgetVM { get; }

        private ProjectData projectData;

        /// <summary>
        /// Starts as the localized placeholder string rather than empty, and
        /// BuildingCollectionViewFilter matches building names against whatever this holds.
        /// </summary>
        private string buildingSearchText = Lang.SP_SEARCHBOX_EMPTY;
        public string BuildingSearchText
        {
            get { return buildingSearchText; }
            // There is no equality check, so every assignment notifies and refreshes the view.
            // Refresh re-runs BuildingCollectionViewFilter on each item. This requires
            // BuildingCollectionView to be assigned, which happens on the constructor's last line.
            set 
            { 
                buildingSearchText = value;
                NotifyPropertyChanged();
                BuildingCollectionView.Refresh();
            }
        }

        private bool isBuildingSearchPopupOpen = false;

        public bool IsBuildingSearchPopupOpen
        {
            get { return isBuildingSearchPopupOpen; }
            set 
            {
                // Notifies only on a real change, so binding the popup state back does not loop.
                if (isBuildingSearchPopupOpen != value)
                {
                    isBuildingSearchPopupOpen = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Filled in the constructor only with buildings whose geometry resource exists. Later
        /// additions come through SitePlannerBuildings_CollectionChanged.
        /// </summary>
        private ObservableCollection<SitePlannerBuildingVM> sitePlannerBuildingVMs;
        public ObservableCollection<SitePlannerBuildingVM> SitePlannerBuildingVMs
        {
            get { return sitePlannerBuildingVMs; }
            private set 
            {
                sitePlannerBuildingVMs = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Holds the default view of SitePlannerBuildingVMs, sorted by Name and filtered by
        /// BuildingSearchText. Replacing SitePlannerBuildingVMs would not update it.
        /// </summary>
        private ICollectionView buildingCollectionView;
        public ICollectionView BuildingCollectionView
        {
            get { return buildingCollectionView; }
            private set
            {
                buildingCollectionView = value;
                NotifyPropertyChanged();
            }
        }

        #region Commands

        public ICommand AddGeometryCommand { get; private set; }
        public ICommand LoadGeoMapCommand { get; private set; }
        public ICommand RemoveCommand { get; private set; }

        public ICommand OpenValueMappingToolCommand { get; private set; }

        public ICommand ZoomToSelectionCommand { get; private set; }

        #endregion Commands



        /// <summary>
        /// The order matters here: SitePlannerProject must be set before ValueMappingWidgetVM and
        /// LoadElevationProviders read it, and ViewportVM must exist before the handlers that read
        /// it are attached.
        /// </summary>
        public SitePlannerVM(IServicesProvider servicesProvider, SitePlannerProject spProject, ProjectData projectData, ValueMappingToolVM valueMappingTool) : base("SitePlannerVM", servicesProvider)
        {
            this.ValueMappingTool = valueMappingTool;
            this.Title = $"{Lang.SP_TITLE} - {spProject.SitePlannerFile.Name}";

            this.projectData = projectData;
            this.SitePlannerProject = spProject;

            this.ValueMappingWidgetVM = new ValueMappingWidgetVM(SitePlannerProject, ValueMappingTool, ServiceProvider);

            // Resolves provider instances for the maps already in the project, before the viewport
            // is created below.
            LoadElevationProviders();

            #region Commands

            this.AddGeometryCommand = new LCommand(x => OnAddGeometryCommand());
            this.LoadGeoMapCommand = new LCommand(x => OnAddGeoMapCommand());
            this.RemoveCommand = new LCommand(x => OnRemoveCommand());

            this.OpenValueMappingToolCommand = new LCommand(x => OnOpenValueMappingTool());
            this.ZoomToSelectionCommand = new LCommand(x => OnZoomToSelection());

            #endregion Commands


            // Passes this view model so the viewport can call back into it.
            this.ViewportVM = new SitePlannerViewportWidgetVM(servicesProvider, this.SitePlannerProject, this, projectData);
            this.ViewportVM.PropertyChanged += ViewportVM_PropertyChanged;

            // Keeps the title in step with the file; any property change on the file rebuilds the
            // title.
            this.SitePlannerProject.SitePlannerFile.PropertyChanged += SitePlannerFile_PropertyChanged;
            this.PropertyChanged += SitePlannerVM_PropertyChanged;

            // Every handler added here and below is removed again in Dispose. Without that, the
            // exchange and the project would keep this view model alive.
            this.projectData.ComponentGeometryExchange.BuildingAssociationChanged += SitePlannerCommunicator_BuildingAssociationChanged;
            this.projectData.ComponentGeometryExchange.BuildingComponentParamaterChanged += SitePlannerCommunicator_BuildingComponentParamaterChanged;


            this.SitePlannerBuildingVMs = this.SitePlannerProject.Buildings.Where(x => x.GeometryModelRes.Exists).Select(x => new SitePlannerBuildingVM(x)).ToObservableCollection();
            this.SitePlannerProject.Buildings.CollectionChanged += SitePlannerBuildings_CollectionChanged;

            // The default view of an ObservableCollection is a ListCollectionView, which supports
            // SortDescriptions and Filter; the sort uses the view model's Name property.
            var view = CollectionViewSource.GetDefaultView(this.SitePlannerBuildingVMs) as ListCollectionView;
            view.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            view.Filter = BuildingCollectionViewFilter;
            this.BuildingCollectionView = view;
        }

        protected override void Dispose(bool disposing)
        {
            // The guard makes the teardown run once even if Dispose is called repeatedly.
            if (!this.IsDisposed)
            {
                this.ViewportVM.DisposeViewport();

                this.SitePlannerProject.SitePlannerFile.PropertyChanged -= SitePlannerFile_PropertyChanged;
                this.SitePlannerProject.Buildings.CollectionChanged -= SitePlannerBuildings_CollectionChanged;
                this.projectData.ComponentGeometryExchange.BuildingAssociationChanged -= SitePlannerCommunicator_BuildingAssociationChanged;
                this.projectData.ComponentGeometryExchange.BuildingComponentParamaterChanged -= SitePlannerCommunicator_BuildingComponentParamaterChanged;

                // Hands the project back to the manager once the widget goes away.
                this.projectData.SitePlannerManager.CloseSitePlannerProject(this.SitePlannerProject);

                var propertyEditorService = this.ServiceProvider.GetService<IPropertyEditorService>();
                // Clears the property editor only when it shows nothing but site planner items.
                // All returns true on an empty list, so an empty editor is also cleared; items
                // from other widgets are left alone.
                if (propertyEditorService.Items != null && propertyEditorService.Items.All(x => x.Key.Equals(SitePlannerViewportWidgetVM.SITEPLANNER_KEY)))
                {
                    propertyEditorService.ClearItems();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// When the editor holds only site planner items, or none, the viewport rebuilds its items.
        /// When the editor shows another widget's items, the selected building is cleared instead,
        /// so the two do not compete.
        /// </summary>
        public override void OnTabSelected()
        {
            var propertyEditorService = this.ServiceProvider.GetService<IPropertyEditorService>();
            if (propertyEditorService.Items != null && propertyEditorService.Items.All(x => x.Key.Equals(SitePlannerViewportWidgetVM.SITEPLANNER_KEY)))
            {
                this.ViewportVM.CreatePropertyItems();
            }
            else
            {
                if (propertyEditorService.Items != null && propertyEditorService.Items.Count > 0)
                    this.ViewportVM.SelectedBuilding = null;
            }
        }


        private void SitePlannerFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Title = $"{Lang.SP_TITLE} - {this.SitePlannerProject.SitePlannerFile.Name}";
        }

        private void SitePlannerBuildings_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // If a removed building is the selected one, the selection is cleared before the list
            // item disappears, so the viewport never keeps a building that is no longer in the
            // project.
            if (e.Action == NotifyCollectionChangedAction.Remove &&
                e.OldItems.OfType<SitePlannerBuilding>().Any(x => this.ViewportVM.SelectedBuilding == x))
            {
                this.ViewportVM.SelectedBuilding = null;
            }


            // Mirrors the add, remove or reset into SitePlannerBuildingVMs, using the lambda as
            // the factory for new items. Unlike the constructor, it does not check that the
            // geometry resource exists.
            e.HandleCollectionChanged<SitePlannerBuilding, SitePlannerBuildingVM>(this.SitePlannerBuildingVMs, x => new SitePlannerBuildingVM(x));
        }


        private bool BuildingCollectionViewFilter(object obj)
        {
            // Case-insensitive substring match. For example, the search "hall" keeps "Town Hall
            // A", and an empty search keeps every item because Contains("") is true.
            return ((SitePlannerBuildingVM)obj).Name.ToLower().Contains(this.BuildingSearchText.ToLower());
        }
        /// <summary>
        /// A null buildingVM clears the selection through the null-conditional, then zooms to
        /// whatever is selected.
        /// </summary>
        public void SelectBuilding(SitePlannerBuildingVM buildingVM)
        {
            this.ViewportVM.SelectedBuilding = buildingVM?.Building;
            this.ViewportVM.ZoomToSelection();
        }
        private void ViewportVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // At most the building equal to the viewport's selection is flagged. Putting its name
            // in the search text refreshes the filter, so the list narrows to names containing it.
            if (e.PropertyName == nameof(SitePlannerViewportWidgetVM.SelectedBuilding))
            {
                foreach (var vm in this.SitePlannerBuildingVMs)
                {
                    if (vm.Building == ViewportVM.SelectedBuilding)
                    {
                        vm.IsSelected = true;
                        BuildingSearchText = vm.Name;
                    }
                    else
                    {
                        vm.IsSelected = false;
                    }
                }

                // No selection empties the search text, which brings every building back into the
                // view.
                if (ViewportVM.SelectedBuilding == null)
                    BuildingSearchText = string.Empty;
            }
        }

        public void SynchronizeEntities()
        {
            this.ViewportVM.SynchronizeEntities();
        }
        private void SitePlannerVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Synchronizes viewport entities only when the widget becomes active, not when it goes
            // inactive.
            if (e.PropertyName == nameof(IsActive) && this.IsActive)
            {
                this.SynchronizeEntities();
            }
        }
        /// <summary>
        /// Sorts the dropped resources by exact, case-sensitive extension. Only .simgeo and .gmdxf
        /// files are used; any other file, and any entry that is not a ResourceFileEntry, gets its
        /// own warning.
        /// </summary>
        public void OnResourcesDropped(List<ResourceEntry> resources)
        {
            var simgeoFiles = new List<ResourceFileEntry>();
            var geomapFiles = new List<ResourceFileEntry>();
            var otherFiles = new List<ResourceEntry>();
            foreach (ResourceEntry resource in resources)
            {
                ResourceFileEntry f = resource as ResourceFileEntry;
                if (f != null)
                {
                    if (f.Extension == ".simgeo")
                        simgeoFiles.Add(f);
                    else if (f.Extension == ".gmdxf")
                        geomapFiles.Add(f);
                    else
                        otherFiles.Add(f);
                }
                else
                {
                    otherFiles.Add(resource);
                }
            }

            foreach (var x in otherFiles)
            {
                this.ServiceProvider.GetService<IMessageService>().ShowMessage(string.Format(Lang.SP_RESOURCE_NOT_COMPATIBLE, x.Name), "", MessageType.Warning);
            }

            AddGeometryFiles(simgeoFiles);
            AddGeoMapFiles(geomapFiles);
        }


        private void OnAddGeometryCommand()
        {
            var files = this.ServiceProvider.GetService<IProjectService>().OpenFiles(Lang.SP_GEOMETRY_OFD_TITLE, $"{Lang.GEO_GEOMETRY_FILES} ({Lang.GEO_GEOMETRY_FILES_FILTER})|{Lang.GEO_GEOMETRY_FILES_FILTER}");

            // Nothing is added when the service returns no list.
            if (files != null)
            {
                AddGeometryFiles(files);
            }
        }
        private void OnRemoveGeometryCommand()
        {
            // Clears the selection before removing the building, so the viewport drops it before
            // the collection change reaches SitePlannerBuildings_CollectionChanged.
            if (this.ViewportVM.SelectedBuilding != null)
            {
                var selectedBuilding = this.ViewportVM.SelectedBuilding;
                this.ViewportVM.SelectedBuilding = null;
                SitePlannerProject.Buildings.Remove(selectedBuilding);
            }
        }

        private void AddGeometryFiles(List<ResourceFileEntry> simgeoFiles)
        {
            foreach (var simgeo in simgeoFiles)
            {
                // A geometry file already in the project is skipped with a warning, so each file
                // is added once even when it appears twice in one drop.
                if (!SitePlannerProject.ContainsGeometryModel(simgeo))
                {
                    IAssetManagerService asset_manager = this.ServiceProvider.GetService<IAssetManagerService>();
                    Guid current_project = asset_manager.CurrentProjectGuid;

                    // Each building gets a fresh ID from the manager and a reference to the file
                    // relative to the asset manager's current project.
                    SitePlannerProject.Buildings.Add(new SitePlannerBuilding(this.projectData.SitePlannerManager.GenerateUniqueBuildingID(),
                                                                             new ResourceReference(current_project, simgeo)));

                }
                else
                {
                    this.ServiceProvider.GetService<IMessageService>().ShowMessage(string.Format(Lang.SP_SIMGEO_ALREADY_CONTAINED, simgeo.Name), "", MessageType.Warning);
                }
            }
        }


        private void OnAddGeoMapCommand()
        {
            var geomapFiles = this.ServiceProvider.GetService<IProjectService>().OpenFiles(Lang.SP_GEOMAP_OFD_TITLE, $"{Lang.SP_GEOMAP_FILE} (*{".gmdxf"})|*{".gmdxf"}");

            if (geomapFiles != null)
            {
                AddGeoMapFiles(geomapFiles);
            }
        }
        private void OnRemoveGeoMapCommand()
        {
            if (this.ViewportVM.SelectedMap != null)
            {
                SitePlannerProject.Maps.Remove(this.ViewportVM.SelectedMap);
            }
        }
        /// <summary>
        /// Removes the selected building and the selected map alike, each only if one is set.
        /// </summary>
        private void OnRemoveCommand()
        {
            this.OnRemoveGeometryCommand();
            this.OnRemoveGeoMapCommand();
        }

        private void AddGeoMapFiles(List<ResourceFileEntry> geomapFiles)
        {
            foreach (var entry in geomapFiles)
            {
                // Duplicate maps are skipped with a warning, in the same way as in
                // AddGeometryFiles.
                if (!SitePlannerProject.ContainsGeoMap(entry))
                {
                    IAssetManagerService asset_manager = this.ServiceProvider.GetService<IAssetManagerService>();
                    Guid current_project = asset_manager.CurrentProjectGuid;

                    SitePlannerProject.Maps.Add(new SitePlannerMap(new ResourceReference(current_project, entry)));

                }
                else
                {
                    this.ServiceProvider.GetService<IMessageService>().ShowMessage(string.Format(Lang.SP_GEOMAP_ALREADY_CONTAINED, entry.Name), "", MessageType.Warning);
                }
            }
        }
        private void OnZoomToSelection()
        {
            ViewportVM.ZoomToSelection();
        }


        /// <summary>
        /// Attempts to get the <see cref="IBulkElevationProvider"/> for all maps
        /// </summary>
        private void LoadElevationProviders()
        {
            // A set, so a missing provider type is reported once even when several maps name it.
            HashSet<string> notFound = new HashSet<string>();

            IElevationProviderService elevationProviders = this.ServiceProvider.GetService<IElevationProviderService>();
            // Without the service, every map keeps its current provider and no message is shown.
            if (elevationProviders == null)
                return;

            using (IEnumerator<SitePlannerMap> enumerator = this.SitePlannerProject.Maps.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    SitePlannerMap map = enumerator.Current;

                    // An empty type name means the map has no provider configured and is skipped.
                    if (map.ElevationProviderTypeName != "")
                    {
                        // Matches on the short class name only; the first provider whose type name
                        // matches wins, and null is stored when none matches.
                        map.ElevationProvider = elevationProviders.BulkElevationProviders.FirstOrDefault(x => x.GetType().Name == map.ElevationProviderTypeName);

                        if (map.ElevationProvider == null)
                            notFound.Add(map.ElevationProviderTypeName);
                    }
                }
            }

            if (notFound.Count != 0)
            {
                string errorMessage = "";
                foreach (string x in notFound)
                {
                    // All missing names are concatenated into a single error message instead of
                    // one dialog per provider.
                    errorMessage += string.Format(Lang.SP_ELEVATION_PROVIDER_NOT_FOUND, x);
                }

                this.ServiceProvider.GetService<IMessageService>().ShowMessage(errorMessage, Lang.CM_ERROR, MessageType.Error);
            }
        }


        private void OnOpenValueMappingTool()
        {
            // Opens the first registered value mapping tool; First throws if none is registered.
            this.ServiceProvider.GetService<IAnchorablesService>()
                .GetAnchorablesByType<ValueMappingToolVM>().First().OpenCommand.Execute(null);
        }

        private void PerformValueMapping(IEnumerable<SitePlannerBuilding> affectedBuildings)
        {
            ViewportVM.PerformValueMapping(affectedBuildings);
        }

        private void SitePlannerCommunicator_BuildingAssociationChanged(object sender, IEnumerable<SitePlannerBuilding> affected_buildings)
        {
            PerformValueMapping(affected_buildings);
        }

        private void SitePlannerCommunicator_BuildingComponentParamaterChanged(object sender, SitePlannerBuilding affectedBuilding)
        {
            // Wraps the single building so both exchange events share one value-mapping path.
            PerformValueMapping(new List<SitePlannerBuilding>() { affectedBuilding });
        }
    }
}
