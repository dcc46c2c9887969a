/*
 * Dock widget view model that exposes the root geometry model's value mappings, the active mapping
 * and its enabled flag. It raises ColorMappingInvalidated whenever the colouring may need
 * recalculating. Selection and the enabled state live on the root model, not here, and root
 * PropertyChanged events are forwarded under this class's own property names. A
 * ValueMappingChanged handler is kept on whichever mapping is active and is moved by the
 * SelectedValueMapping setter. The add and remove commands keep the root model's list and the
 * project data's list in step.
 */
using SIMULTAN.Data.ValueMappings;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ViewerRootModel = SIMULTAN.Data.Geometry.GeometryModel;

namespace GeometryViewer.View.ValueMappings
{
    /// <summary>
    /// Control to select a value mapping to use
    /// </summary>
    public class ValueMappingControlVM : BaseDockWidgetVM
    {
        /// <summary>
        /// Supplies the root model, the project data and the main window, and every property reads
        /// through it.
        /// </summary>
        private MainWindowVM parentVM;
        /// <summary>
        /// Only stored here, and a change only raises notifications.
        /// </summary>
        private int timelineCurrent;


        #region Properties
        /// <summary>
        /// The value mappings to display in the control
        /// </summary>
        public ObservableCollection<SimValueMapping> ValueMappings => this.parentVM.RootModel.ValueMappings;

        /// <summary>
        /// The selected value mapping
        /// </summary>
        public SimValueMapping SelectedValueMapping
        {
            get { return parentVM.RootModel.ActiveValueMapping; }
            set
            {
                // Assigning the mapping that is already active returns early, so no handler moves
                // and no invalidation is raised.
                if (this.parentVM.RootModel.ActiveValueMapping != value)
                {
                    //Unregister event handler
                    if (this.parentVM.RootModel.ActiveValueMapping != null) this.parentVM.RootModel.ActiveValueMapping.ValueMappingChanged -= ActiveValueMapping_ValueMappingChanged;

                    //Set value
                    this.parentVM.RootModel.ActiveValueMapping = value;

                    //Register event handler
                    if (this.parentVM.RootModel.ActiveValueMapping != null) this.parentVM.RootModel.ActiveValueMapping.ValueMappingChanged += ActiveValueMapping_ValueMappingChanged;

                    // Raised after the handler has moved, so the new mapping is already hooked.
                    NotifyColorMappingInvalidated();
                }
            }
        }

        /// <summary>
        /// Command to add a new value mapping
        /// </summary>
        public LCommand NewMappingCommand { get; }

        /// <summary>
        /// Command to remove a value mapping
        /// </summary>
        public LCommand RemoveMappingCommand { get; }

        /// <summary>
        /// True, if the value mapping is enabled
        /// </summary>
        public bool IsValueMappingEnabled
        {
            get => this.parentVM.RootModel.IsValueMappingEnabled;
            set
            {
                // The same guard applies: an unchanged value raises no invalidation.
                if (this.parentVM.RootModel.IsValueMappingEnabled != value)
                {
                    this.parentVM.RootModel.IsValueMappingEnabled = value;
                    this.NotifyColorMappingInvalidated();
                }
            }
        }

        
        /// <summary>
        /// Current timeline value
        /// </summary>
        public int TimelineCurrent
        {
            get { return timelineCurrent; }
            set
            {
                if (timelineCurrent != value)
                {
                    // A change raises both PropertyChanged and ColorMappingInvalidated, and
                    // setting the same value raises neither.
                    timelineCurrent = value; this.NotifyPropertyChanged(nameof(TimelineCurrent));  NotifyColorMappingInvalidated();
                }
            }
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Creates a new instance of <see cref="ValueMappingControlVM"/>
        /// </summary>
        public ValueMappingControlVM(MainWindowVM parentVM, SIMULTAN.Utils.IServicesProvider serviceProvider) : base("ValueMappingControl", serviceProvider)
        {
            this.parentVM = parentVM;
            this.parentVM.RootModel.PropertyChanged += RootModel_PropertyChanged;
            // A mapping that is already active when the view model is built never passed through
            // the setter, so it is hooked here.
            if (this.parentVM.RootModel.ActiveValueMapping != null) this.parentVM.RootModel.ActiveValueMapping.ValueMappingChanged += ActiveValueMapping_ValueMappingChanged;

            this.Title = SIMULTAN.Lang.GEO_VALUEMAPPING_TITLE;
            this.PreferredPane = "BottomToolPane";

            this.NewMappingCommand = new LCommand(x => OnNewMappingCommand());
            // Removal is only enabled while a mapping is active.
            this.RemoveMappingCommand = new LCommand(x => OnRemoveMappingCommand(),
                x => OnRemoveMappingCommand_CanExecute());
        }

        /// <summary>
        /// RemoveMappingCommand CanExecute
        /// </summary>
        private bool OnRemoveMappingCommand_CanExecute()
        {
            return this.SelectedValueMapping != null;
        }
        /// <summary>
        /// RemoveMappingCommand
        /// </summary>
        private void OnRemoveMappingCommand()
        {
            // CanExecute is checked again because Execute can be invoked without it.
            if (OnRemoveMappingCommand_CanExecute())
            {
                SimValueMapping toRemove = this.SelectedValueMapping;

                // The mapping is removed from the root list first, so FirstOrDefault cannot pick
                // it. For example, with [A, B] and A active, B becomes active. With only [A], the
                // selection becomes null, A's handler is removed and no handler is added.
                this.parentVM.RootModel.ValueMappings.Remove(toRemove);
                // Assigning through the setter moves the ValueMappingChanged handler to the new
                // active mapping.
                this.SelectedValueMapping = this.parentVM.RootModel.ValueMappings.FirstOrDefault();

                // The removed mapping is then dropped from the project data as well.
                this.parentVM.ProjectData.ValueMappings.Remove(toRemove);
            }
        }
        /// <summary>
        /// NewMappingCommand
        /// </summary>
        private void OnNewMappingCommand()
        {
            // If the service is absent, ?. yields null, the pattern below fails and nothing is
            // added. The filter limits the choice to BigTable values.
            var selectedBigTableVariable = this.ServiceProvider.GetService<SIMULTAN.UI.Services.IValueFieldSelectionService>()?.SelectValueField(
                new SIMULTAN.UI.Services.GenericWPFService.ValueFieldFilters.ValueFieldTypeFilter((new[] { SIMULTAN.Data.MultiValues.SimMultiValueType.BigTable }).ToList()),
                this.parentVM.MainWindow);

            if (selectedBigTableVariable is SIMULTAN.Data.MultiValues.SimMultiValueBigTable table)
            {
                // The new mapping is named after the table and gets a default prefilter and a
                // linear gradient colour map.
                SimValueMapping toAdd = new SimValueMapping(table.Name, table, new SimDefaultPrefilter(), new SimLinearGradientColorMap());
                this.parentVM.ProjectData.ValueMappings.Add(toAdd);

                // The mapping is added to the project data first and then to the root list, so
                // both lists contain it before it becomes active.
                this.parentVM.RootModel.ValueMappings.Add(toAdd);
                // The new mapping becomes active through the setter, so its ValueMappingChanged is
                // hooked here.
                this.SelectedValueMapping = toAdd;
            }
        }


        /// <summary>
        /// Maps root model property names to this view model's property names; a single root name
        /// may map to several names.
        /// </summary>
        private static Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            { nameof(ViewerRootModel.ActiveValueMapping), new List<string>() { nameof(SelectedValueMapping) } },
            { nameof(ViewerRootModel.IsValueMappingEnabled), new List<string>() { nameof(IsValueMappingEnabled) } }
        };
        private void RootModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Root property names not in the map are not forwarded.
            if (propertyTranslation.TryGetValue(e.PropertyName, out var ownProperties))
            {
                ownProperties.ForEach(x => NotifyPropertyChanged(x));
            }

            // A change of the active mapping also refreshes the remove command's CanExecute and
            // invalidates the colours.
            if (e.PropertyName == nameof(ViewerRootModel.ActiveValueMapping))
            {
                this.RemoveMappingCommand.RaiseExecuteChanged();
                this.NotifyColorMappingInvalidated();
            }
        }

        /// <summary>
        /// Invoked when the value mapping colors have to be recalculated
        /// </summary>
        public event EventHandler ColorMappingInvalidated;
        private void NotifyColorMappingInvalidated()
        {
            ColorMappingInvalidated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Any change inside the active mapping is forwarded as a colour invalidation.
        /// </summary>
        private void ActiveValueMapping_ValueMappingChanged(object sender)
        {
            NotifyColorMappingInvalidated();
        }

        protected override void Dispose(bool disposing)
        {
            // The handler is only removed on the first dispose, and base.Dispose is always called.
            if (!this.IsDisposed)
                if (this.parentVM.RootModel.ActiveValueMapping != null) this.parentVM.RootModel.ActiveValueMapping.ValueMappingChanged -= ActiveValueMapping_ValueMappingChanged;

            base.Dispose(disposing);
        }

        #endregion
    }
}
