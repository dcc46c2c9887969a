/*
 * Builds the component list view model and keeps its top-level component view models in step with
 * the project that the main window has open. The constructor stores its dependencies and creates
 * every command. It also sets up sorted views over the user component lists and data mapping
 * tools, and subscribes to change events of the component collection and its project data. If a
 * project is already present, it calls the project-changed handler itself so the list is filled at
 * once. That handler rebuilds or tears down the component view models and moves its event
 * subscriptions between the old and new state, depending on whether a project is open.
 */
using ComponentBuilder.ViewNEW.Components.Calculations;
using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.Filter;
using ComponentBuilder.ViewNEW.Components.Parameters;
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.DataMapping;
using SIMULTAN.Projects;
using SIMULTAN.Utils;
using SIMULTAN.Utils.Collections;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Threading;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using System.Collections.ObjectModel;
using SIMULTAN.UI.Filters;
using Property = SIMULTAN.Data.Geometry.SimGeometrySourceProperty;

namespace ComponentBuilder.ViewNEW.Components
{
    public partial class ComponentListVM : BaseDockWidgetVM
    {
        /// <summary>
        /// Each selection list starts empty, so callers can enumerate it before the first selection
        /// change; the setters are private, so only this class can replace the list instances.
        /// </summary>
        public List<ComponentListComponentVM> SelectedComponents { get; private set; } = new List<ComponentListComponentVM>();
        public List<ComponentListComponentPlaceholderVM> SelectedComponentPlaceholders { get; private set; } = new List<ComponentListComponentPlaceholderVM>();
        public List<ComponentListReferenceVM> SelectedReferences { get; private set; } = new List<ComponentListReferenceVM>();
        public List<ComponentListReferencePlaceholderVM> SelectedReferencePlaceholders { get; private set; } = new List<ComponentListReferencePlaceholderVM>();
        public List<BaseComponentListParameterVM> SelectedParameters { get; private set; } = new List<BaseComponentListParameterVM>();
        public List<ComponentListCalculationVM> SelectedCalculations { get; private set; } = new List<ComponentListCalculationVM>();

        /// <summary>
        /// Holds the selected items of every kind in one list, next to the per-kind lists above.
        /// </summary>
        public List<BaseComponentListVM> SelectedObjects { get; private set; } = new List<BaseComponentListVM>();

        private bool updateErrors = true;
        private bool handleSelectionChanged = true;

        /// <summary>
        /// A multi-dictionary lets one parameter or taxonomy entry map to several view models, so a
        /// single model object can be found from every place it is shown.
        /// </summary>
        public MultiDictionary<SimBaseParameter, BaseComponentListParameterVM> ParameterVMLookup { get; } = new MultiDictionary<SimBaseParameter, BaseComponentListParameterVM>();
        public MultiDictionary<SimTaxonomyEntry, BaseComponentListVM> TaxonomyEntryVMLookup { get; } = new MultiDictionary<SimTaxonomyEntry, BaseComponentListVM>();
        /// <summary>
        /// Protected, so only derived list types can create it. A null rootComponents is later
        /// replaced by the whole component collection when a project opens, and a null
        /// generationFilter gets the default filter.
        /// </summary>
        protected ComponentListVM(HierarchicalProject project, SimComponentCollection components, SimUsersManager usersManager, MainWindowVM mainWindowVM, IServicesProvider serviceProvider,
            bool isReadOnlyList, IList<SimComponent> rootComponents = null, bool showProperties = true, IFilter<Type> generationFilter = null)
            : base("ComponentListVM", showProperties, serviceProvider)
        {
            if (generationFilter != null) GenerationFilter = generationFilter;
            else GenerationFilter = new ComponentListDefaultGenerationFilter();

            IsReadOnlyList = isReadOnlyList;
            // Captures the dispatcher of the calling thread, so the instance must be constructed
            // on the thread that later dispatched work should run on.
            this.Dispatcher = Dispatcher.CurrentDispatcher;

            this.SupportsReopen = true;

            this.mainWindowVM = mainWindowVM;
            // Subscribed before the direct call further down, so this list follows every later
            // open or close of a project as well as the current state.
            this.mainWindowVM.ProjectChanged += this.MainWindowVM_ProjectChanged;

            this.usersManager = usersManager;

            // Explicit root components are kept only when a project is given; without one they are
            // dropped, and the project-changed handler later falls back to the full collection.
            this.Project = project;
            if (this.Project != null)
                this.RootComponents = rootComponents;
            else
                this.RootComponents = null;
            // The collection is dereferenced right away for event hooks through its ProjectData,
            // so it must not be null.
            this.Factory = components;

            this.Title = Lang.CM_COMPONENTLIST_TITLE;

            this.Components = new List<ComponentListComponentVM>();


            // Each command pairs an execute action with a can-execute check, and all of them
            // ignore the command parameter.
            this.SuperviseCommand = new LCommand(x => this.OnSuperviseCommand(), x => this.OnSuperviseCommand_CanExecute());
            this.PublishCommand = new LCommand(x => this.OnPublishCommand(), x => this.OnPublishCommand_CanExecute());
            // All five add-parameter commands share the single CanAddParameter check, so they are
            // always enabled or disabled together.
            this.AddDoubleParameterCommand = new LCommand(x => this.OnAddDoubleParameterCommand(), x => this.CanAddParameter);
            this.AddStringParameterCommand = new LCommand(x => this.OnAddStringParameterCommand(), x => this.CanAddParameter);
            this.AddBoolParameterCommand = new LCommand(x => this.OnAddBoolParameterCommand(), x => this.CanAddParameter);
            this.AddEnumParameterCommand = new LCommand(x => this.OnAddEnumParameterCommand(), x => this.CanAddParameter);
            this.AddIntegerParameterCommand = new LCommand(x => this.OnAddIntegerParameterCommand(), x => this.CanAddParameter);
            this.ConvertToDoubleParameterCommand = new LCommand(x => this.OnConvertToDoubleParameterCommand(), x => this.OnConvertParameterCommand_CanExecute());
            this.ConvertToIntParameterCommand = new LCommand(x => this.OnConvertToIntParameterCommand(), x => this.OnConvertParameterCommand_CanExecute());
            this.ConvertToBoolParameterCommand = new LCommand(x => this.OnConvertToBoolParameterCommand(), x => this.OnConvertParameterCommand_CanExecute());
            this.ConvertToStringParameterCommand = new LCommand(x => this.OnConvertToStringParameterCommand(), x => this.OnConvertParameterCommand_CanExecute());
            this.AddCalculationCommand = new LCommand(x => OnAddCalculationCommand(), x => this.OnAddCalculationCommand_CanExecute());
            this.DeleteCommand = new LCommand(x => this.OnDeleteCommand(), x => this.OnDeleteCommand_CanExecute());
            this.UnparentCommand = new LCommand(x => this.OnUnparentCommand(), x => this.OnUnparentCommand_CanExecute());
            this.AddComponentCommand = new LCommand(x => this.OnAddComponentCommand(), x => this.OnAddComponentCommand_CanExecute());
            this.AddComponentPlaceholderCommand = new LCommand(x => this.OnAddComponentPlaceholderCommand(), x => this.OnAddComponentPlaceholderCommand_CanExecute());
            this.AddReferencePlaceholderCommand = new LCommand(x => this.OnAddReferencePlaceholderCommand(), x => this.OnAddReferencePlaceholderCommand_CanExecute());
            this.CalculateCommand = new LCommand(x => this.OnCalculateCommand(), x => this.OnCalculateCommand_CanExecute());
            this.AggregateCommand = new LCommand(x => this.OnAggregateCommand(), x => this.OnAggregateCommand_CanExecute());
            this.ImportComponentsCommand = new LCommand(x => this.OnImportComponentsCommand(), x => this.OnImportComponentsCommand_CanExecute());
            this.ExportComponentsCommand = new LCommand(x => this.OnExportComponentsCommand(), x => this.OnExportComponentsCommand_CanExecute());
            this.DuplicateValueFieldCommand = new LCommand(x => this.OnDuplicateValueFieldCommand(), x => this.OnDuplicateValueFieldCommand_CanExecute());
            this.RemoveReferenceCommand = new LCommand(x => this.OnRemoveReferenceCommand(), x => this.OnRemoveReferenceCommand_CanExecute());
            this.SelectReferenceTargetCommand = new LCommand(x => this.OnSelectReferenceTarget(), x => this.OnSelectReferenceTarget_CanExecute());
            this.CleanUpGeometryReferencesCommand = new LCommand(x => this.OnCleanUpGeometryReferences(), x => this.OnCleanUpGeometryReferences_CanExecute());
            this.SetEnumParentTaxonomyCommand = new LCommand(x => this.OnSetEnumParentTaxonomyCommand(), x => this.OnSetEnumParentTaxonomyCommand_CanExecute());
            this.UnsetValueCommand = new LCommand(x => this.OnUnsetValueCommand(), x => this.OnUnsetValueCommand_CanExecute());
            this.CopyCommand = new LCommand(x => this.OnCopyCommand(), x => this.OnCopyCommand_CanExecute());
            this.PasteCommand = new LCommand(x => this.OnPasteCommand(), x => this.OnPasteCommand_CanExecute());
            this.CutCommand = new LCommand(x => this.OnCutCommand(), x => this.OnCutCommand_CanExecute());
            this.Slots = new ObservableCollection<ComponentListSlotVM>();
            this.UserComponentLists = new ObservableCollection<ContextUserComponentListVM>();
            // The default view of an ObservableCollection is a ListCollectionView. Live sorting
            // re-sorts an entry when its Header changes, not only when entries are added or
            // removed.
            var ws_userListsView = CollectionViewSource.GetDefaultView(this.UserComponentLists) as ListCollectionView;
            ws_userListsView.SortDescriptions.Add(new SortDescription(nameof(ContextUserComponentListVM.Header), ListSortDirection.Ascending));
            ws_userListsView.IsLiveSorting = true;
            this.UserComponentListsView = ws_userListsView;
            this.DataMappingTools = new ObservableCollection<ContextDataMappingToolVM>();
            // Same setup as the user lists view, but sorted by the tool Name.
            var ws_dataMapView = CollectionViewSource.GetDefaultView(this.DataMappingTools) as ListCollectionView;
            ws_dataMapView.SortDescriptions.Add(new SortDescription(nameof(ContextDataMappingToolVM.Name), ListSortDirection.Ascending));
            ws_dataMapView.IsLiveSorting = true;
            this.DataMappingToolsView = ws_dataMapView;

            // Runs the handler directly, with a null sender, so an already open project fills the
            // list without waiting for the next ProjectChanged event.
            if (this.HasProject) this.MainWindowVM_ProjectChanged(null, EventArgs.Empty);
            // These five subscriptions are made once here, and the project-changed handler neither
            // adds nor removes them.
            this.Factory.ProjectData.AssetManager.ResourcePropertyChanged += this.AssetManager_ResourcePropertyChanged;
            this.Factory.ProjectData.Taxonomies.TaxonomyEntryPropertyChanged += this.Taxonomies_TaxonomyEntryPropertyChanged;
            this.Factory.ParameterPropertyChanged += this.Factory_ParameterPropertyChanged;
            this.Factory.ProjectData.NetworkManager.NetworkDeleted += NetworkManager_NetworkDeleted;
            this.Factory.ProjectData.AssetManager.ResourceDeleted += AssetManager_ResourceDeleted;

            // Each geometry-source command binds one SimGeometrySourceProperty value into both its
            // execute and its can-execute lambda, so one shared method pair serves all nine
            // properties.
            this.AddFaceAreaSourceCommand = new LCommand(_ => AddGeometrySource(Property.FaceArea),
                _ => CanAddGeometrySource(Property.FaceArea));

            this.AddFaceInclineSourceCommand = new LCommand(_ => AddGeometrySource(Property.FaceIncline),
                _ => CanAddGeometrySource(Property.FaceIncline));

            this.AddFaceOrientationSourceCommand = new LCommand(_ => AddGeometrySource(Property.FaceOrientation),
                _ => CanAddGeometrySource(Property.FaceOrientation));

            this.AddVolumeFloorElevationSourceCommand = new LCommand(_ => AddGeometrySource(Property.VolumeFloorElevation),
                _ => CanAddGeometrySource(Property.VolumeFloorElevation));

            this.AddVolumeCeilingElevationSourceCommand = new LCommand(_ => AddGeometrySource(Property.VolumeCeilingElevation),
                _ => CanAddGeometrySource(Property.VolumeCeilingElevation));

            this.AddVolumeHeightSourceCommand = new LCommand(_ => AddGeometrySource(Property.VolumeHeight),
                _ => CanAddGeometrySource(Property.VolumeHeight));

            this.AddVolumeFloorAreaSourceCommand = new LCommand(_ => AddGeometrySource(Property.VolumeFloorArea),
                _ => CanAddGeometrySource(Property.VolumeFloorArea));

            this.AddVolumeVolumeSourceCommand = new LCommand(_ => AddGeometrySource(Property.VolumeVolume),
                _ => CanAddGeometrySource(Property.VolumeVolume));

            this.AddEdgeLengthSourceCommand = new LCommand(_ => AddGeometrySource(Property.EdgeLength),
                _ => CanAddGeometrySource(Property.EdgeLength));

            // Same pattern as the geometry-source commands, but each creates a parameter for the
            // bound property instead of a source.
            this.AddEdgeLengthParameterCommand = new LCommand(_ => OnAddSourceParameterCommand(Property.EdgeLength),
                _ => OnAddSourceParameterCommand_CanExecute(Property.EdgeLength));

            this.AddFaceAreaParameterCommand = new LCommand(_ => OnAddSourceParameterCommand(Property.FaceArea),
                _ => OnAddSourceParameterCommand_CanExecute(Property.FaceArea));

            this.AddFaceOrientationParameterCommand = new LCommand(_ => OnAddSourceParameterCommand(Property.FaceOrientation),
                _ => OnAddSourceParameterCommand_CanExecute(Property.FaceOrientation));

            this.AddFaceInclineParameterCommand = new LCommand(_ => OnAddSourceParameterCommand(Property.FaceIncline),
                _ => OnAddSourceParameterCommand_CanExecute(Property.FaceIncline));

            this.AddVolumeFloorElevationParameterCommand = new LCommand(_ => OnAddSourceParameterCommand(Property.VolumeFloorElevation),
                _ => OnAddSourceParameterCommand_CanExecute(Property.VolumeFloorElevation));

            this.AddVolumeCeilingElevationParameterCommand = new LCommand(_ => OnAddSourceParameterCommand(Property.VolumeCeilingElevation),
                _ => OnAddSourceParameterCommand_CanExecute(Property.VolumeCeilingElevation));

            this.AddVolumeFloorAreaParameterCommand = new LCommand(_ => OnAddSourceParameterCommand(Property.VolumeFloorArea),
               _ => OnAddSourceParameterCommand_CanExecute(Property.VolumeFloorArea));

            this.AddVolumeHeightParameterCommand = new LCommand(_ => OnAddSourceParameterCommand(Property.VolumeHeight),
                _ => OnAddSourceParameterCommand_CanExecute(Property.VolumeHeight));

            this.AddVolumeVolumeParameterCommand = new LCommand(_ => OnAddSourceParameterCommand(Property.VolumeVolume),
               _ => OnAddSourceParameterCommand_CanExecute(Property.VolumeVolume));

            // The din and dout commands pass the parameter name and a localized description to
            // execute, while can-execute receives only the name.
            this.AddDinParameterCommand = new LCommand(_ => OnAddDinDoutParameterCommand("din", Lang.GEO_PARAMETER_DIN_DESCRIPTION),
                _ => OnAddDinDoutParameterCommand_CanExecute("din"));

            this.AddDoutParameterCommand = new LCommand(_ => OnAddDinDoutParameterCommand("dout", Lang.GEO_PARAMETER_DOUT_DESCRIPTION),
                _ => OnAddDinDoutParameterCommand_CanExecute("dout"));

        }

        /// <summary>
        /// Rebuilds the list when a project opens and tears it down when one closes. The sender and
        /// event args are not read, which is why the constructor can call it with null.
        /// </summary>
        private void MainWindowVM_ProjectChanged(object sender, EventArgs e)
        {
            if (this.MainWindowVM.IsProjectOpen)
            {
                // When this list shows a collection other than the project's main components,
                // Project keeps its previous value.
                if (!ReferenceEquals(this.Factory, this.MainWindowVM.CurrentProject.AllProjectDataManagers.Components))
                {
                    // We don't reference the main components but a sub componentlist.
                    // There is no need to update the project reference.
                }
                else
                {
                    this.Project = this.MainWindowVM.CurrentProject;
                }

                // Held false for the whole rebuild and set back to true at the end of this branch,
                // so error updates are not triggered while the view models are being replaced.
                this.UpdateErrors = false;

                // With no explicit roots, the list shows the whole component collection; explicit
                // roots from the constructor are kept.
                if (RootComponents == null)
                {
                    this.RootComponents = this.Factory;
                }

                // Unhooks the old components before their view models are disposed. Read-only
                // lists never hooked them, so they skip this step.
                if (!this.IsReadOnlyList)
                {
                    foreach (var component in this.Components)
                    {
                        component.Component.PropertyChanged -= this.Component_PropertyChanged;
                    }
                }
                this.Components.ForEach(x => x.Dispose());
                this.Components.Clear();

                var comps = new List<ComponentListComponentVM>();
                // Only components the current user may read get a view model. For example, with
                // three roots of which one is unreadable, two view models are created.
                foreach (var c in RootComponents.Where(x => x.HasAccess(usersManager.CurrentUser, SimComponentAccessPrivilege.Read)))
                {
                    var element = VMFromComponent(c);

                    comps.Add(element);
                }
                // The new view models are collected first and added in one call, so Components
                // changes only once.
                this.Components.AddRange(comps);

                if (!this.IsReadOnlyList)
                {
                    foreach (var component in this.Components)
                    {
                        component.Component.PropertyChanged += this.Component_PropertyChanged;
                    }
                }

                // Slots and selection are reset after the rebuild because the previous selection
                // pointed at view models that were just disposed.
                this.UpdateSlots();
                this.OnSelectionChanged(SIMULTAN.UI.Controls.FastTreeView.MultiSelectionChangedReason.CompleteReset);

                // Root additions and removals are watched only for editable lists, and only when
                // the root collection raises change notifications.
                if (!this.IsReadOnlyList && this.RootComponents is INotifyCollectionChanged components)
                {
                    components.CollectionChanged += this.Components_CollectionChanged;
                }




                // Subscribes first and then refills from the current records, so the local list
                // matches the project's user component lists before later changes arrive.
                this.Project.AllProjectDataManagers.UserComponentLists.CollectionChanged += this.UserComponentListRecord_CollectionChanged;
                UserComponentLists.Clear();
                foreach (SimUserComponentList userComponentRecord in this.Project.AllProjectDataManagers.UserComponentLists)
                {
                    UserComponentLists.Add(new ContextUserComponentListVM(userComponentRecord, this));
                }


                // Same refresh for data mapping tools, and each tool's rules are hooked so that
                // mapping changes are also seen.
                this.Project.AllProjectDataManagers.DataMappingTools.CollectionChanged += this.DataMappingTools_CollectionChanged;
                this.DataMappingTools.Clear();
                foreach (SimDataMappingTool toolRecord in this.Project.AllProjectDataManagers.DataMappingTools)
                {
                    this.DataMappingTools.Add(new ContextDataMappingToolVM(toolRecord));
                    toolRecord.Rules.MappingChanged += this.Rules_MappingChanged;
                }
                // Called once by hand so that state depending on the mappings matches the freshly
                // loaded tools.
                Rules_MappingChanged(null, EventArgs.Empty);

                this.UpdateErrors = true;
            }
            else
            {
                // Mirrors the open branch in reverse: unhook, dispose, clear, reset slots and
                // selection, then drop the roots.
                if (!this.IsReadOnlyList)
                {
                    foreach (var component in this.Components)
                    {
                        component.Component.PropertyChanged -= this.Component_PropertyChanged;
                    }
                }
                this.Components.ForEach(x => x.Dispose());
                this.Components.Clear();

                this.UpdateSlots();
                this.OnSelectionChanged(SIMULTAN.UI.Controls.FastTreeView.MultiSelectionChangedReason.CompleteReset);

                // The root collection is unhooked before RootComponents is set to null, since the
                // reference is needed to unsubscribe.
                if (!this.IsReadOnlyList && this.RootComponents is INotifyCollectionChanged rootCollection) rootCollection.CollectionChanged -= this.Components_CollectionChanged;
                this.RootComponents = null;


                // Project is not cleared in this branch, so these calls reach the data managers of
                // the project it still holds.
                this.Project.AllProjectDataManagers.UserComponentLists.CollectionChanged -= this.UserComponentListRecord_CollectionChanged;
                foreach (SimDataMappingTool toolRecord in this.Project.AllProjectDataManagers.DataMappingTools)
                {
                    toolRecord.Rules.MappingChanged -= this.Rules_MappingChanged;
                }
                this.Project.AllProjectDataManagers.DataMappingTools.CollectionChanged -= this.DataMappingTools_CollectionChanged;
            }

            // Runs in both branches, so the UI and the add and import commands re-check their
            // state after every open or close.
            this.NotifyPropertyChanged(nameof(this.HasProject));
            this.AddComponentCommand.RaiseExecuteChanged();

            this.ImportComponentsCommand.RaiseExecuteChanged();
        }
    }
}
