/*
 * View model that shows a site planner project's value mappings in the UI. Selection and the
 * enabled flag are not stored here; they are read from and written to the project. The project's
 * PropertyChanged events are re-raised as this model's own notifications, so bindings follow
 * changes made anywhere. The load command creates a mapping from a chosen big table, adds it to
 * both the project-wide list and the site planner project, and makes it active. The delete command
 * removes the active mapping from both lists. Timeline changes are passed on to the parent tool.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using SIMULTAN.Data.ValueMappings;
using SIMULTAN.Data.SitePlanner;
using SIMULTAN.UI.Services;
using SIMULTAN.UI;
using SIMULTAN.Utils;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI.Services.GenericWPFService.ValueFieldFilters;
using SIMULTAN.UI.Services.GenericWPFService;

namespace SitePlanner.ValueMapping
{
    public class ValueMappingWidgetVM : ServiceProviderVM
    {
        private int timelineCurrent;
        private ValueMappingToolVM parent;
        public SitePlannerProject SitePlannerProject { get; }

        /// <summary>
        /// Null when no project is attached.
        /// </summary>
        public ObservableCollection<SimValueMapping> ValueMappings => SitePlannerProject?.ValueMappings;

        public SimValueMapping SelectedValueMapping
        {
            get => SitePlannerProject?.ActiveValueMapping;
            // Ignores null and unchanged values. No notification is raised here, because the
            // project's PropertyChanged event comes back through
            // SitePlannerProject_PropertyChanged.
            set
            {
                if (value != null && SitePlannerProject != null && SitePlannerProject.ActiveValueMapping != value)
                {
                    SitePlannerProject.ActiveValueMapping = value;
                }
            }
        }

        public bool IsEnabled
        {
            get => SitePlannerProject != null && SitePlannerProject.IsValueMappingEnabled;
            set
            {
                if (SitePlannerProject != null)
                {
                    SitePlannerProject.IsValueMappingEnabled = value;
                }
            }
        }

        public LCommand LoadTableCommand { get; }

        public LCommand DeleteAssociationCommand { get; }

        public int TimelineCurrent
        {
            get => timelineCurrent;
            // Only a real change notifies, first for this property and then for the parent's
            // timeline.
            set
            {
                if (timelineCurrent != value)
                {
                    timelineCurrent = value;
                    NotifyPropertyChanged(nameof(TimelineCurrent));
                    this.parent.NotifyTimelineChanged();
                }
            }
        }

        /// <summary>
        /// The project may be null. In that case no handler is attached and the load command cannot
        /// execute.
        /// </summary>
        public ValueMappingWidgetVM(SitePlannerProject sitePlannerProject, ValueMappingToolVM parent, IServicesProvider servicesProvider) : base(servicesProvider)
        {
            this.parent = parent;
            this.SitePlannerProject = sitePlannerProject;

            this.LoadTableCommand = new LCommand(x => this.OnLoadTableCommand(), x => this.OnLoadTableCommand_CanExecute());
            this.DeleteAssociationCommand = new LCommand(x => this.OnDeleteAssociationCommand(), x => this.OnDeleteAssociationCommand_CanExecute());

            if (sitePlannerProject != null)
            {
                this.SitePlannerProject.PropertyChanged += this.SitePlannerProject_PropertyChanged;
            }
        }

        private void SitePlannerProject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SitePlannerProject.ActiveValueMapping))
            {
                NotifyPropertyChanged(nameof(SelectedValueMapping));
            }
            else if (e.PropertyName == nameof(SitePlannerProject.IsValueMappingEnabled))
            {
                NotifyPropertyChanged(nameof(IsEnabled));
            }
        }

        private void OnLoadTableCommand()
        {
            // The filter offers only BigTable value fields to pick from. A null result skips the
            // rest of the method.
            var bigtable = (SimMultiValueBigTable)this.ServiceProvider.GetService<IValueFieldSelectionService>().SelectValueField(new ValueFieldTypeFilter(new List<SimMultiValueType>() { SimMultiValueType.BigTable }), null);

            if (bigtable != null)
            {
                // The new mapping is named after the table and starts with a default prefilter and
                // a linear gradient color map.
                var mapping = new SimValueMapping(bigtable.Name, bigtable, new SimDefaultPrefilter(), new SimLinearGradientColorMap());
                // The mapping goes into the project-wide list and into this site planner project.
                // It is made active last, and that raises the notification that updates
                // SelectedValueMapping.
                this.SitePlannerProject.Factory.ProjectData.ValueMappings.Add(mapping);
                this.SitePlannerProject.ValueMappings.Add(mapping);
                this.SitePlannerProject.ActiveValueMapping = mapping;
            }
        }

        private bool OnLoadTableCommand_CanExecute()
        {
            return this.SitePlannerProject != null;
        }

        private bool OnDeleteAssociationCommand_CanExecute()
        {
            return this.SelectedValueMapping != null;
        }

        private void OnDeleteAssociationCommand()
        {
            // Checked again because the command can be run without asking CanExecute first.
            if (this.OnDeleteAssociationCommand_CanExecute())
            {
                SimValueMapping old_element = this.SelectedValueMapping;
                // The mapping is removed from this project before a new active one is chosen, so
                // the removed mapping cannot be picked. If the list becomes empty, FirstOrDefault
                // makes the active mapping null.
                this.SitePlannerProject.ValueMappings.Remove(old_element);
                this.SitePlannerProject.ActiveValueMapping = this.SitePlannerProject.ValueMappings.FirstOrDefault();
                this.SitePlannerProject.Factory.ProjectData.ValueMappings.Remove(old_element);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed guard makes the unsubscribe happen once, even when Dispose is called
            // repeatedly.
            if (!this.IsDisposed)
            {
                if (this.SitePlannerProject != null)
                {
                    this.SitePlannerProject.PropertyChanged -= this.SitePlannerProject_PropertyChanged;
                }
            }

            base.Dispose(disposing);
        }
    }
}
