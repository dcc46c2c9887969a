/*
 * Shows which components are attached to a selection of geometries and lets the user change those
 * attachments. Each assignment of Values takes the MainWindowVM from the first
 * GeometryComponentsVM, moves the exchange's AssociationChanged subscription to it and rebuilds
 * Components. Components holds one entry per component placed on every selected geometry, plus one
 * "different values" entry when the selections differ. Assign and unassign commands hand their
 * work to undo items registered with the UndoManager, while the source and din/dout commands add
 * parameters directly to the selected components. The subscription is held only while the control
 * is loaded, with Loaded and Unloaded attaching and detaching it.
 */
using GeometryViewer.View.PropertyEditor.PropertyVM;
using GeometryViewer.View.Viewport;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Exchange;
using SIMULTAN.UI;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using SIMULTAN.Utils.UndoRedo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace GeometryViewer.View.PropertyEditor.AssignedComponentsControl
{
    /// <summary>
    /// Interaction logic for AssignedComponentsControl.xaml
    /// </summary>
    public partial class AssignedComponentsControl : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Mask of the instance types this control handles. A component whose InstanceType shares
        /// no flag with it is ignored when listing and when disassociating. It is a static field,
        /// so a change affects every instance.
        /// </summary>
        public static SimInstanceType SupportedInstanceTypes = SimInstanceType.Volume | SimInstanceType.Face | SimInstanceType.Edge | SimInstanceType.Vertex;

        #region Dependency Property - Values

        public System.Collections.IEnumerable Values
        {
            get { return (System.Collections.IEnumerable)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }

        /// <summary>
        /// Null when Values is null; entries that are not GeometryComponentsVM are skipped rather
        /// than rejected.
        /// </summary>
        private IEnumerable<GeometryComponentsVM> TypedValues => this.Values?.OfType<GeometryComponentsVM>();

        public static readonly System.Windows.DependencyProperty ValuesProperty =
            System.Windows.DependencyProperty.Register("Values",
                typeof(System.Collections.IEnumerable),
                typeof(AssignedComponentsControl),
                new PropertyMetadata(null, ValuesPropertyChanged));

        /// <summary>
        /// Runs when Values is replaced by another object, not when items are added to or removed
        /// from the same collection.
        /// </summary>
        private static void ValuesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (AssignedComponentsControl)d;
            // The previous VM is captured before it is overwritten so that ReattachEvents can
            // unsubscribe from its exchange.
            var oldVM = control.MainWindowVM;

            // Only the first entry's MainWindowVM is used for the whole selection; without one
            // it is null and the list is emptied.
            control.MainWindowVM = control.TypedValues?.FirstOrDefault()?.MainWindowVM;
            control.ReattachEvents(oldVM, control.MainWindowVM);
            // ReattachEvents only rebuilds when the new VM is non-null and the control is loaded,
            // so this call covers the other cases, such as an unloaded control or a null VM
            // emptying the list.
            control.UpdateComponents();
        }
        #endregion

        #region Binding: MainWindowVM
        /// <summary>
        /// Only written by ValuesPropertyChanged, so it always follows the first
        /// GeometryComponentsVM of the current Values.
        /// </summary>
        public MainWindowVM MainWindowVM { get; private set; }
        #endregion


        #region Binding: Components
        private IEnumerable<AssignedComponentEntryVM> components;
        /// <summary>
        /// The setter detaches events from the outgoing entries before attaching the new ones, so
        /// replaced entries stop reacting. Assigning null, as ReattachEvents does, only detaches.
        /// It then notifies IsEmpty, which has no backing field, and requeries both disassociate
        /// commands because their can-execute reads Components.
        /// </summary>
        public IEnumerable<AssignedComponentEntryVM> Components
        {
            get => components;
            private set
            {
                if (this.components != null) this.components.ForEach(x => x.DetachEvents());

                this.components = value;
                if (this.components != null) this.components.ForEach(x => x.AttachEvents());

                NotifyPropertyChanged(nameof(Components));
                NotifyPropertyChanged(nameof(IsEmpty));
                this.DisassociateAllCommand.RaiseExecuteChanged();
                this.DisassociateSelectedCommand.RaiseExecuteChanged();
            }
        }
        #endregion
        #region Binding: IsEmpty
        /// <summary>
        /// True for both a null list and an empty one.
        /// </summary>
        public bool IsEmpty => this.Components == null || !this.Components.Any();
        #endregion

        #region Binding: CanAssign
        private bool canAssign;
        /// <summary>
        /// The setter notifies and requeries AssociateCommand on every assignment, even when the
        /// value is unchanged. UpdateComponents sets it true only when all selected geometries
        /// share one runtime type.
        /// </summary>
        public bool CanAssign
        {
            get => canAssign;
            set
            {
                this.canAssign = value;
                NotifyPropertyChanged(nameof(CanAssign));
                this.AssociateCommand.RaiseExecuteChanged();
            }
        }
        #endregion

        #region Command: AssociateCommand
        private LCommand associateCommand;
        public LCommand AssociateCommand => associateCommand;
        #endregion
        #region Command: DisassociateSelectedCommand
        private LCommand disassociateSelectedCommand;
        public LCommand DisassociateSelectedCommand => disassociateSelectedCommand;
        #endregion
        #region Command: DisassociateAllCommand
        private LCommand disassociateAllCommand;
        public LCommand DisassociateAllCommand => disassociateAllCommand;
        #endregion
        #region Command: AddEdgeLengthSourceCommand
        public ICommand AddEdgeLengthSourceCommand { get; }
        #endregion
        #region Command: AddFaceAreaSourceCommand
        public ICommand AddFaceAreaSourceCommand { get; }
        #endregion
        #region Command: AddFaceOrientationSourceCommand
        public ICommand AddFaceOrientationSourceCommand { get; }
        #endregion
        #region Command: AddFaceInclineSourceCommand
        public ICommand AddFaceInclineSourceCommand { get; }
        #endregion

        #region Command: AddVolumeFloorElevationSourceCommand
        public ICommand AddVolumeFloorElevationSourceCommand { get; }
        #endregion
        #region Command: AddVolumeCeilingElevationSourceCommand
        public ICommand AddVolumeCeilingElevationSourceCommand { get; }
        #endregion
        #region Command: AddVolumeHeightSourceCommand
        public ICommand AddVolumeHeightSourceCommand { get; }
        #endregion
        #region Command: AddVolumeFloorAreaSourceCommand
        public ICommand AddVolumeFloorAreaSourceCommand { get; }
        #endregion
        #region Command: AddVolumeVolumeSourceCommand
        public ICommand AddVolumeVolumeSourceCommand { get; }
        #endregion

        #region Command: AddDinParameterCommand
        public ICommand AddDinParameterCommand { get; }
        #endregion
        #region Command: AddDoutParameterCommand
        public ICommand AddDoutParameterCommand { get; }
        #endregion

        #region Command: ShowInstanceCommand
        public ICommand ShowInstanceCommand { get; }
        #endregion

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] string property = null)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// The command fields are created before InitializeComponent because the Components and
        /// CanAssign setters call RaiseExecuteChanged on them, and Values may be set as soon as the
        /// XAML is loaded. The get-only command properties raise no change notification, so they
        /// must exist before any binding reads them.
        /// </summary>
        public AssignedComponentsControl()
        {
            this.associateCommand = new LCommand(
                x => OnAssociateCommand(),
                x => this.CanAssign);
            this.disassociateSelectedCommand = new LCommand(
                x => OnDisassociateSelectedCommand(),
                x => this.Components != null && this.Components.Any());
            this.disassociateAllCommand = new LCommand(
                x => OnDisassociateAllCommand(),
                x => this.Components != null && this.Components.Any());

            // The subscription to the exchange is tied to the control's visual lifetime through
            // these two handlers.
            this.Loaded += AssignedComponentsControl_Loaded;
            this.Unloaded += AssignedComponentsControl_Unloaded;

            #region Create Geometry Source Commands

            // Each source command passes its SimGeometrySourceProperty to the shared handlers, so
            // enabling and running depend on the currently selected AssignedComponentVM entries.
            this.AddEdgeLengthSourceCommand = new LCommand(
                x => OnAddSourceCommand(SimGeometrySourceProperty.EdgeLength),
                x => OnAddSourceCommand_CanExecute(SimGeometrySourceProperty.EdgeLength));

            this.AddFaceAreaSourceCommand = new LCommand(
                x => OnAddSourceCommand(SimGeometrySourceProperty.FaceArea),
                x => OnAddSourceCommand_CanExecute(SimGeometrySourceProperty.FaceArea));
            this.AddFaceOrientationSourceCommand = new LCommand(
                x => OnAddSourceCommand(SimGeometrySourceProperty.FaceOrientation),
                x => OnAddSourceCommand_CanExecute(SimGeometrySourceProperty.FaceOrientation));
            this.AddFaceInclineSourceCommand = new LCommand(
                x => OnAddSourceCommand(SimGeometrySourceProperty.FaceIncline),
                x => OnAddSourceCommand_CanExecute(SimGeometrySourceProperty.FaceIncline));

            this.AddVolumeFloorElevationSourceCommand = new LCommand(
                x => OnAddSourceCommand(SimGeometrySourceProperty.VolumeFloorElevation),
                x => OnAddSourceCommand_CanExecute(SimGeometrySourceProperty.VolumeFloorElevation));
            this.AddVolumeCeilingElevationSourceCommand = new LCommand(
                x => OnAddSourceCommand(SimGeometrySourceProperty.VolumeCeilingElevation),
                x => OnAddSourceCommand_CanExecute(SimGeometrySourceProperty.VolumeCeilingElevation));
            this.AddVolumeHeightSourceCommand = new LCommand(
                x => OnAddSourceCommand(SimGeometrySourceProperty.VolumeHeight),
                x => OnAddSourceCommand_CanExecute(SimGeometrySourceProperty.VolumeHeight));
            this.AddVolumeFloorAreaSourceCommand = new LCommand(
                x => OnAddSourceCommand(SimGeometrySourceProperty.VolumeFloorArea),
                x => OnAddSourceCommand_CanExecute(SimGeometrySourceProperty.VolumeFloorArea));
            this.AddVolumeVolumeSourceCommand = new LCommand(
                x => OnAddSourceCommand(SimGeometrySourceProperty.VolumeVolume),
                x => OnAddSourceCommand_CanExecute(SimGeometrySourceProperty.VolumeVolume));

            #endregion

            #region Create Parameter Commands

            // "din" and "dout" are the taxonomy keys used both to look up the reserved parameter
            // and to test whether a component already has one.
            this.AddDinParameterCommand = new LCommand(
                x => OnAddParameterCommand("din", SIMULTAN.Lang.GEO_PARAMETER_DIN_DESCRIPTION),
                x => OnAddParameterCommand_CanExecute("din"));
            this.AddDoutParameterCommand = new LCommand(
                x => OnAddParameterCommand("dout", SIMULTAN.Lang.GEO_PARAMETER_DOUT_DESCRIPTION),
                x => OnAddParameterCommand_CanExecute("dout"));

            #endregion

            InitializeComponent();
        }

        private void AssignedComponentsControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Passing null as the old VM detaches nothing. ReattachEvents then subscribes and
            // rebuilds, since IsLoaded is now true.
            ReattachEvents(null, this.MainWindowVM);
        }

        private void AssignedComponentsControl_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // MainWindowVM is kept, so a later Loaded can subscribe to the same exchange again.
            // Clearing Components also detaches the entries' events.
            ReattachEvents(this.MainWindowVM, null);
        }

        /// <summary>
        /// Builds the intersection of the components placed on all selected geometries and sums
        /// their placement counts. Example: geometry A holds C1 twice and C2 once, and B holds C1
        /// once and C3. A seeds [(C1,2),(C2,1)]. B raises C1 to 3 and removes C2, which sets
        /// hasDifferences. The result is an entry for C1 with count 3, followed by a
        /// different-values entry.
        /// </summary>
        private void UpdateComponents()
        {
            if (this.Values != null && this.MainWindowVM != null)
            {
                // Stays null until the first geometry is processed. MainWindowVM is non-null only
                // when Values held a GeometryComponentsVM, so the loop normally seeds it.
                List<(SimComponent component, int count)> commonComponents = null;
                bool hasDifferences = false;
                // This local only feeds the early break. The CanAssign property is set from
                // differentTypes instead.
                bool canAssign = false;

                var affectedGeometries = this.Values.OfType<GeometryComponentsVM>().Select(x => x.Geometry).ToList();
                // Compares runtime types with the first geometry. A mix such as a Face and an Edge
                // disables assigning, because no single instance-type filter would fit.
                bool differentTypes = affectedGeometries.Any(x => x.GetType() != affectedGeometries.First().GetType());

                foreach (var geometry in affectedGeometries)
                {
                    // Counts placements, not distinct components, so a component placed twice on
                    // one geometry contributes 2.
                    var placements = geometry.ModelGeometry.Model.Exchange.GetPlacements(geometry).
                        Where(x => (x.Instance.Component.InstanceType & SupportedInstanceTypes) != 0).
                        ToList();

                    if (placements.Any()) canAssign = true;

                    if (commonComponents == null)
                    {
                        // The first geometry seeds the candidate set, with counts equal to its
                        // number of placements per component.
                        commonComponents = placements.GroupBy(x => x.Instance.Component).Select(x => (x.Key, x.Count())).ToList();
                    }
                    else
                    {
                        for (int i = 0; i < commonComponents.Count; i++)
                        {
                            // The count for this geometry is added to the running total, so the
                            // final count spans all selected geometries.
                            var count = placements.Count(p => p.Instance.Component == commonComponents[i].component);
                            if (count == 0)
                            {
                                commonComponents.RemoveAt(i);
                                hasDifferences = true;
                                // Stepping back keeps the loop from skipping the element that
                                // shifted into the removed slot.
                                i--;
                            }
                            else
                            {
                                commonComponents[i] = (commonComponents[i].component, commonComponents[i].count + count);
                            }
                        }

                        // Differences are flagged when the number of remaining common components
                        // does not equal the number of components placed on this geometry.
                        if (commonComponents.Count != placements.Select(p => p.Instance.Component).Distinct().Count()) hasDifferences = true;
                    }

                    // Once nothing is common and a difference is known, later geometries can
                    // neither add entries nor clear the flag, so the remaining lookups are
                    // skipped.
                    if (commonComponents.Count == 0 && canAssign && hasDifferences) break;
                }

                // The common components come first, and the different-values entry, if any, is
                // appended last.
                List<AssignedComponentEntryVM> entries = new List<AssignedComponentEntryVM>();
                foreach (var entry in commonComponents)
                {
                    entries.Add(new AssignedComponentVM(entry.component, this, entry.count, affectedGeometries, this.MainWindowVM));
                }
                if (hasDifferences)
                {
                    entries.Add(new AssignedComponentDifferentValuesVM(commonComponents, affectedGeometries, this.MainWindowVM));
                }

                // Set before Components, so the requery in the Components setter sees the new
                // value.
                this.CanAssign = !differentTypes;
                this.Components = entries;

                return;
            }

            // With no values or no VM the list is empty rather than null. IsEmpty is then true and
            // the disassociate commands are disabled.
            this.Components = new List<AssignedComponentEntryVM>();
            this.CanAssign = false;
        }

        /// <summary>
        /// Assigning requires a uniform geometry type. The picker is filtered to components of the
        /// matching instance type that the user may write. A null selection, meaning cancelled or
        /// no selection service, changes nothing.
        /// </summary>
        private void OnAssociateCommand()
        {
            if (this.Values != null && this.Values.OfType<GeometryComponentsVM>().Any() && this.MainWindowVM != null)
            {
                Type geometryType = this.Values.OfType<GeometryComponentsVM>().First().Geometry.GetType();
                if (!this.Values.OfType<GeometryComponentsVM>().All(x => x.Geometry.GetType() == geometryType)) return;

                //Select the entries
                List<SIMULTAN.UI.Filters.IFilter<SimComponent>> filters = null;
                // Volume, Face, Edge and Vertex each map to the SimInstanceType flag of the same
                // name.
                if (geometryType == typeof(Volume))
                {
                    filters = new List<SIMULTAN.UI.Filters.IFilter<SimComponent>>() { new InstanceTypeFilter(SimInstanceType.Volume) };
                }
                else if (geometryType == typeof(Face))
                {
                    filters = new List<IFilter<SimComponent>>() { new InstanceTypeFilter(SimInstanceType.Face) };
                }
                else if (geometryType == typeof(Edge))
                {
                    filters = new List<IFilter<SimComponent>>() { new InstanceTypeFilter(SimInstanceType.Edge) };
                }
                else if (geometryType == typeof(Vertex))
                {
                    filters = new List<IFilter<SimComponent>>() { new InstanceTypeFilter(SimInstanceType.Vertex) };
                }
                filters.Add(new HasAccessFilter(SimComponentAccessPrivilege.Write));

                var selectionService = this.MainWindowVM.ServiceProvider.GetService<SIMULTAN.UI.Services.IComponentSelectionService>();
                // The main window is passed as the owner of the selection dialog.
                var selection = selectionService?.SelectComponents(filters, window: this.MainWindowVM.MainWindow);

                if (selection != null)
                {

                    // The selection is applied to every selected geometry through a single undo
                    // item, so one undo reverts the whole assignment.
                    var undoItem = new ComponentAssignUndoItem(this.Values.OfType<GeometryComponentsVM>().Select(x => x.Geometry), selection, this.MainWindowVM.ProjectData.ComponentGeometryExchange);
                    this.MainWindowVM.UndoManager.Register(undoItem);
                }
            }
        }

        /// <summary>
        /// Removes every supported component from each selected geometry, using GetComponents
        /// rather than the listed entries. It registers an undo item whenever there is at least one
        /// geometry, even when the lists are empty.
        /// </summary>
        private void OnDisassociateAllCommand()
        {
            Dictionary<BaseGeometry, List<SimComponent>> addComps = new Dictionary<BaseGeometry, List<SimComponent>>();

            foreach (var geometry in this.Values.OfType<GeometryComponentsVM>())
            {
                addComps.Add(geometry.Geometry, geometry.Geometry.ModelGeometry.Model.Exchange.GetComponents(geometry.Geometry).
                    Where(x => (x.InstanceType & SupportedInstanceTypes) != 0).ToList());
            }

            if (addComps.Count > 0)
            {
                ComponentUnassignUndoItem undoItem = new ComponentUnassignUndoItem(addComps, this.MainWindowVM.ProjectData.ComponentGeometryExchange);
                this.MainWindowVM.UndoManager.Register(undoItem);
            }
        }

        /// <summary>
        /// Collects the components to remove per geometry from the selected entries, and registers
        /// one undo item only if anything was collected.
        /// </summary>
        private void OnDisassociateSelectedCommand()
        {
            if (this.Components == null) return;

            Dictionary<BaseGeometry, List<SimComponent>> addComps = new Dictionary<BaseGeometry, List<SimComponent>>();

            foreach (var entry in this.Components)
            {
                if (entry.IsSelected)
                {
                    // A common component is removed from every selected geometry, because by
                    // construction each of them holds it.
                    if (entry is AssignedComponentVM singleValue)
                    {
                        foreach (var geometry in this.TypedValues)
                        {
                            if (addComps.TryGetValue(geometry.Geometry, out List<SimComponent> comps))
                            {
                                comps.Add(singleValue.Component);
                            }
                            else
                            {
                                addComps.Add(geometry.Geometry, new List<SimComponent>() { singleValue.Component });
                            }
                        }
                    }

                    // The "different values" entry removes, from each geometry, every component of a
                    // supported instance type that is not in the common set.
                    if (entry is AssignedComponentDifferentValuesVM diffValue)
                    {
                        foreach (var geometry in this.TypedValues)
                        {
                            var placements = geometry.Geometry.ModelGeometry.Model.Exchange.GetComponents(geometry.Geometry).
                                Where(x => (x.InstanceType & SupportedInstanceTypes) != 0);

                            // Common and non-common components are disjoint, so selecting both
                            // kinds of entry never adds the same component twice for one geometry.
                            foreach (var comp in placements)
                            {
                                if (!diffValue.CommonComponents.Contains(comp))
                                {
                                    if (addComps.TryGetValue(geometry.Geometry, out List<SimComponent> comps))
                                    {
                                        comps.Add(comp);
                                    }
                                    else
                                    {
                                        addComps.Add(geometry.Geometry, new List<SimComponent>() { comp });
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (addComps.Count > 0)
            {
                ComponentUnassignUndoItem undoItem = new ComponentUnassignUndoItem(addComps, this.MainWindowVM.ProjectData.ComponentGeometryExchange);
                this.MainWindowVM.UndoManager.Register(undoItem);
            }
        }

        #region Create Geometry Sources

        /// <summary>
        /// Only AssignedComponentVM entries are considered. The command is enabled if at least one
        /// selected entry accepts the property, even when others do not.
        /// </summary>
        private bool OnAddSourceCommand_CanExecute(SimGeometrySourceProperty property)
        {
            return this.Components != null && this.Components.OfType<AssignedComponentVM>().Any(x => x.IsSelected &&
            GeometrySourceHelpers.CanAddGeometrySourceParameter(x.Component, property));
        }

        private void OnAddSourceCommand(SimGeometrySourceProperty property)
        {
            // The check is repeated because execution can happen without a prior can-execute
            // query. The components that cannot take the property are then skipped individually.
            if (OnAddSourceCommand_CanExecute(property))
            {
                foreach (var comp in this.Components.OfType<AssignedComponentVM>().Where(x => x.IsSelected))
                {
                    if (GeometrySourceHelpers.CanAddGeometrySourceParameter(comp.Component, property))
                    {
                        GeometrySourceHelpers.AddGeometrySourceParameter(comp.Component, property);
                    }
                }
            }
        }

        private bool OnAddParameterCommand_CanExecute(string taxonomyKey)
        {
            return this.Components != null && this.Components.OfType<AssignedComponentVM>().Any(x => x.IsSelected && CanAddParameter(x.Component, taxonomyKey));
        }

        /// <summary>
        /// Requires write access for the current user and no parameter already carrying the
        /// reserved taxonomy entry, so this path never adds a second din or dout to a component.
        /// </summary>
        private bool CanAddParameter(SimComponent component, string taxonomyKey)
        {
            return component.HasAccess(component.Factory.ProjectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.Write) &&
                !component.Parameters.Any(p => p.HasReservedTaxonomyEntry(taxonomyKey));
        }

        private void OnAddParameterCommand(string taxonomyKey, string description)
        {
            if (OnAddParameterCommand_CanExecute(taxonomyKey))
            {
                foreach (var comp in this.Components.OfType<AssignedComponentVM>().Where(x => x.IsSelected))
                {
                    if (CanAddParameter(comp.Component, taxonomyKey))
                    {
                        // Creates a parameter named from the project's reserved taxonomy entry,
                        // with unit "m" and initial value 0. It is flagged as automatically
                        // generated, bidirectional, absolute in instance propagation and of the
                        // geometry input category.
                        var param = new SimDoubleParameter(ReservedParameterKeys.GetReservedParameter(comp.Component.Factory.ProjectData.Taxonomies, taxonomyKey),
                            "m", 0, SimParameterOperations.EditValue);
                        param.Propagation = SimInfoFlow.BiDirectional;
                        param.InstancePropagationMode = SimParameterInstancePropagation.Absolute;
                        param.IsAutomaticallyGenerated = true;
                        param.Description = description;
                        param.Category = SimCategory.ParameterGeometryInput;

                        comp.Component.Parameters.Add(param);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Moves the AssociationChanged handler from one VM's exchange to another. It subscribes
        /// only while loaded, so an unloaded control holds no subscription. Removing a handler that
        /// was never added, as after Unloaded, has no effect.
        /// </summary>
        private void ReattachEvents(MainWindowVM oldVM, MainWindowVM newVM)
        {
            if (oldVM != null)
            {
                oldVM.ProjectData.ComponentGeometryExchange.AssociationChanged -= ComponentGeometryExchange_AssociationChanged;
                // Clearing here detaches the entries' events. The list is rebuilt by
                // UpdateComponents when a new VM attaches.
                this.Components = null;
            }

            if (newVM != null && this.IsLoaded)
            {
                newVM.ProjectData.ComponentGeometryExchange.AssociationChanged += ComponentGeometryExchange_AssociationChanged;
                UpdateComponents();
            }
        }

        /// <summary>
        /// The affected geometries are not inspected. Any association change in the project
        /// rebuilds the whole list for the current selection.
        /// </summary>
        private void ComponentGeometryExchange_AssociationChanged(object sender, IEnumerable<BaseGeometry> affected_geometry)
        {
            UpdateComponents();
        }
    }
}
