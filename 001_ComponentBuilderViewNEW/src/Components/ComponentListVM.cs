/*
 * Holds the state behind a dock widget that lists components: the project's component collection,
 * the slot and component view models shown in a tree, filters for generation and selection, and
 * many commands for editing parameters, references and geometry sources. The computed flags, such
 * as CanAddParameter and AddToUserComponentListEnabled, are worked out from the current selection
 * and from the user component lists each time they are read. Turning UpdateErrors on makes every
 * component view model refresh its errors. The public constructor hands its four arguments on to a
 * fuller overload of the same class and fixes the remaining ones.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.Users;
using SIMULTAN.Exceptions;
using SIMULTAN.Projects;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SIMULTAN.Utils;
using SIMULTAN.Serializer.SimGeo;
using Microsoft.Win32;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Controls;
using ComponentBuilder.ViewNEW.Components.Components;
using System.Diagnostics.CodeAnalysis;
using SIMULTAN.Exchange;
using SIMULTAN.UI.Utils;
using DataGrid = System.Windows.Controls.DataGrid;
using ComponentBuilder.ViewNEW.MainWindowContent;
using ComponentBuilder.ViewNEW.Components.Parameters;
using SIMULTAN.UI.Filters;

namespace ComponentBuilder.ViewNEW.Components
{
    [ContextRibbonGroup("PART_Contextual_ComponentList")]
    public partial class ComponentListVM : BaseDockWidgetVM
    {
        /* ==================================================
                                Fields 
           ================================================ */
        #region Fields

        private MainWindowVM mainWindowVM;

        /// <summary>
        /// Passed on to the geometry source helper so it can decide whether a source may be added
        /// to a parameter.
        /// </summary>
        private SimUsersManager usersManager;

        #endregion

        /* ==================================================
                                Properties 
           ================================================ */
        #region Properties

        public bool IsReadOnlyList { get; }

        private Dispatcher Dispatcher { get; set; }

        /// <summary>
        /// The setter raises no change notification, unlike the setter of SlotsView below, so
        /// replacing this collection alone does not update bindings.
        /// </summary>
        public ObservableCollection<ComponentListSlotVM> Slots { get; private set; }

        private ICollectionView slotsView;
        /// <summary>
        /// The setter raises a notification, so bindings pick up a newly assigned view object and
        /// not only changes to the items inside it.
        /// </summary>
        public ICollectionView SlotsView
        {
            get { return slotsView; }
            private set { this.slotsView = value; NotifyPropertyChanged(nameof(SlotsView)); }
        }

        public List<ComponentListComponentVM> Components { get; private set; }

        public bool HasProject => this.mainWindowVM.IsProjectOpen;

        public SimComponentCollection Factory { get; }
        public HierarchicalProject Project { get; private set; }

        public MainWindowVM MainWindowVM => mainWindowVM;

        /// <summary>
        /// Only a change of value has any effect, and only a change from false to true does work.
        /// </summary>
        public bool UpdateErrors
        {
            get { return updateErrors; }
            set
            {
                if (updateErrors != value)
                {
                    updateErrors = value;
                    // Runs on every false-to-true change. For example, false to true refreshes the
                    // errors of all component view models, a second true does nothing, and true to
                    // false refreshes nothing. This setter raises no property notification.
                    if (updateErrors) { Components.ForEach((x) => x.UpdateErrors()); }
                }
            }
        }

        private bool useComponentColors;
        public bool UseComponentColors
        {
            get { return useComponentColors; }
            // Raises the notification only when the value really changes, so assigning the same
            // value again leaves bindings untouched.
            set { if (useComponentColors != value) { useComponentColors = value; NotifyPropertyChanged(nameof(UseComponentColors)); } }
        }

        public IFilter<Type> GenerationFilter { get; }
        public IFilter<BaseComponentListVM> SelectionFilter { get; set; }

        public IList<SimComponent> RootComponents { get; protected set; }

        public ObservableCollection<ContextUserComponentListVM> UserComponentLists { get; }
        public ICollectionView UserComponentListsView { get; }

        public ObservableCollection<ContextDataMappingToolVM> DataMappingTools { get; }
        public ICollectionView DataMappingToolsView { get; }


        /// <summary>
        /// Becomes true as soon as one user component list exists and is read fresh on each access,
        /// because it raises no notification of its own.
        /// </summary>
        public bool AddToUserComponentListEnabled => UserComponentLists.Count > 0;

        public bool CanAddParameter
        {
            // Needs a writable list, exactly one selected component with write permission, and
            // nothing selected besides that component. For example, one component plus one
            // parameter gives counts of 1 and 2, so the check fails.
            get => !IsReadOnlyList &&
                    SelectedComponents.Count == 1
                    && SelectionHasPermission(SimComponentAccessPrivilege.Write)
                    && SelectedComponents.Count == SelectedObjects.Count;
        }

        #endregion

        /* ==================================================
                                Events 
           ================================================ */
        #region Events

        public event EventHandler RequestFocus;

        public event EventHandler SelectionChanged;
        /// <summary>
        /// The null-conditional call means that with no subscribers nothing happens and no
        /// exception is thrown.
        /// </summary>
        private void NotifySelectionChanged() { SelectionChanged?.Invoke(this, EventArgs.Empty); }

        public event FastTreeView.TreeViewContextEventHandler TreeViewContextMenuOpening;

        #endregion

        /* ==================================================
                                Commands 
           ================================================ */
        #region Commands

        public LCommand SuperviseCommand { get; }
        public LCommand PublishCommand { get; }

        public LCommand AddDoubleParameterCommand { get; }
        public LCommand AddStringParameterCommand { get; }
        public LCommand AddIntegerParameterCommand { get; }
        public LCommand AddBoolParameterCommand { get; }
        public LCommand AddEnumParameterCommand { get; }

        public LCommand ConvertToDoubleParameterCommand { get; }
        public LCommand ConvertToIntParameterCommand { get; }
        public LCommand ConvertToBoolParameterCommand { get; }
        public LCommand ConvertToStringParameterCommand { get; }

        public LCommand DeleteCommand { get; }

        /// <summary>
        /// The setter is protected, so subclasses can put their own command in its place.
        /// </summary>
        public LCommand DetachCommand { get; protected set; }
        public virtual bool IsDetachVisible { get; private set; }

        public LCommand AddComponentCommand { get; }
        public LCommand AddComponentPlaceholderCommand { get; }
        public LCommand AddReferencePlaceholderCommand { get; }

        public LCommand AddCalculationCommand { get; }
        public LCommand CalculateCommand { get; }

        public LCommand AggregateCommand { get; }
        public LCommand UnparentCommand { get; }

        public LCommand ImportComponentsCommand { get; }
        public LCommand ExportComponentsCommand { get; }

        public LCommand DuplicateValueFieldCommand { get; }

        public LCommand RemoveReferenceCommand { get; }
        public LCommand SelectReferenceTargetCommand { get; }

        public LCommand CopyCommand { get; }
        public LCommand PasteCommand { get; }
        public LCommand CutCommand { get; }

        public LCommand SetEnumParentTaxonomyCommand { get; private set; }
        public LCommand UnsetValueCommand { get; private set; }

        public LCommand CleanUpGeometryReferencesCommand { get; }

        public LCommand AddEdgeLengthParameterCommand { get; }

        public LCommand AddFaceAreaParameterCommand { get; }
        public LCommand AddFaceOrientationParameterCommand { get; }
        public LCommand AddFaceInclineParameterCommand { get; }

        public LCommand AddVolumeFloorElevationParameterCommand { get; }
        public LCommand AddVolumeCeilingElevationParameterCommand { get; }
        public LCommand AddVolumeHeightParameterCommand { get; }
        public LCommand AddVolumeFloorAreaParameterCommand { get; }
        public LCommand AddVolumeVolumeParameterCommand { get; }

        public LCommand AddDinParameterCommand { get; }
        public LCommand AddDoutParameterCommand { get; }


        /// <summary>
        /// Walks the whole parameter selection but acts only on double parameters and skips every
        /// other type without notice. For example, if a double and a string parameter are selected,
        /// only the double parameter gets the source.
        /// </summary>
        private void AddGeometrySource(SimGeometrySourceProperty property)
        {
            foreach (var item in SelectedParameters)
            {
                if (item.Parameter is SimDoubleParameter dblParam)
                {
                    GeometrySourceHelpers.AddGeometrySource(dblParam, property);
                }
            }
        }
        /// <summary>
        /// Drives the enabled state of the geometry source commands. The helper decides from the
        /// first parameter, the users manager and the requested property.
        /// </summary>
        private bool CanAddGeometrySource(SimGeometrySourceProperty property)
        {
            // Only the first selected parameter is checked, while AddGeometrySource acts on every
            // selected double parameter. An empty selection reaches the helper as null.
            var parameter = this.SelectedParameters.FirstOrDefault()?.Parameter as SimDoubleParameter;
            // A first selected parameter that is not a double parameter also reaches the helper as
            // null, through the 'as' cast.
            return GeometrySourceHelpers.CanAddGeometrySource(parameter, usersManager, property);
        }

        public LCommand AddFaceAreaSourceCommand { get; }
        public LCommand AddFaceInclineSourceCommand { get; }
        public LCommand AddFaceOrientationSourceCommand { get; }

        public LCommand AddVolumeFloorElevationSourceCommand { get; }
        public LCommand AddVolumeCeilingElevationSourceCommand { get; }
        public LCommand AddVolumeHeightSourceCommand { get; }
        public LCommand AddVolumeFloorAreaSourceCommand { get; }
        public LCommand AddVolumeVolumeSourceCommand { get; }

        /// <summary>
        /// The edge, face and volume source commands above use AddGeometrySource and
        /// CanAddGeometrySource, each with its own geometry source property.
        /// </summary>
        public LCommand AddEdgeLengthSourceCommand { get; }

        #endregion

        /* ==================================================
                                Constructor 
           ================================================ */
        public ComponentListVM(SimComponentCollection components, SimUsersManager usersManager, MainWindowVM mainWindowVM, IServicesProvider serviceProvider) :
            this(null, components, usersManager, mainWindowVM, serviceProvider, false, null, true, null)
        { }
    }

}
