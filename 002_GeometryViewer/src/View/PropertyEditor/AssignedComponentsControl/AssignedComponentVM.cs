/*
 * Represents one component assigned to a set of geometry in the property editor. Most commands are
 * forwarded from the owning AssignedComponentsControl, while jumping and instance viewing are
 * built here and resolved through the main window's services. Removing the assignment is expressed
 * as an undo item registered with the main window's undo manager. AttachEvents and DetachEvents
 * add and remove a handler that turns component name changes into Name notifications, so they are
 * used in pairs.
 */
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GeometryViewer.View.Viewport;

namespace GeometryViewer.View.PropertyEditor.AssignedComponentsControl
{
    public class AssignedComponentVM : AssignedComponentEntryVM
    {
        #region Commands

        public ICommand JumpToComponentCommand { get; private set; }

        /// <summary>
        /// Read from the control on each access, so every entry shares the control's command
        /// instances.
        /// </summary>
        public ICommand AddEdgeLengthSourceCommand => this.control.AddEdgeLengthSourceCommand;
        public ICommand AddFaceAreaSourceCommand => this.control.AddFaceAreaSourceCommand;
        public ICommand AddFaceOrientationSourceCommand => this.control.AddFaceOrientationSourceCommand;
        public ICommand AddFaceInclineSourceCommand => this.control.AddFaceInclineSourceCommand;
        public ICommand AddVolumeFloorElevationSourceCommand => this.control.AddVolumeFloorElevationSourceCommand;
        public ICommand AddVolumeCeilingElevationSourceCommand => this.control.AddVolumeCeilingElevationSourceCommand;
        public ICommand AddVolumeHeightSourceCommand => this.control.AddVolumeHeightSourceCommand;
        public ICommand AddVolumeFloorAreaSourceCommand => this.control.AddVolumeFloorAreaSourceCommand;
        public ICommand AddVolumeVolumeSourceCommand => this.control.AddVolumeVolumeSourceCommand;
        public ICommand AddDinParameterCommand => this.control.AddDinParameterCommand;
        public ICommand AddDoutParameterCommand => this.control.AddDoutParameterCommand;

        public ICommand ShowInstanceCommand { get; private set; }

        #endregion

        private AssignedComponentsControl control;

        public string Name => Component.Name;
        /// <summary>
        /// Empty unless there is more than one instance; for an InstanceCount of 3, the localized
        /// format string is filled with 3.
        /// </summary>
        public string CountText => InstanceCount > 1 ? string.Format(Lang.GEO_COMPONENTS_INSTANCECOUNT_FORMAT, InstanceCount) : string.Empty;

        public SimComponent Component { get; set; }
        public int InstanceCount { get; }

        public IEnumerable<BaseGeometry> Geometry { get; set; }


        public AssignedComponentVM(SimComponent component, AssignedComponentsControl control, int instanceCount, IEnumerable<BaseGeometry> geometry, MainWindowVM parentVM)
            : base(parentVM)
        {
            this.control = control;

            this.Component = component;

            this.InstanceCount = instanceCount;

            this.Geometry = geometry;

            #region Init Commands

            this.JumpToComponentCommand = new LCommand((x) => OnJumpToComponentCommand());

            ShowInstanceCommand = new LCommand((x) => OnShowInstanceCommand(),
                (x) => OnShowInstanceCommand_CanExecute());

            #endregion
        }

        #region On Commands

        private void OnJumpToComponentCommand()
        {
            var service = ParentVM.ServiceProvider.GetService<IJumpToService>();
            // When no IJumpToService is registered, the null-conditional call makes this do
            // nothing.
            service?.JumpTo(Component);
        }

        private void OnShowInstanceCommand()
        {
            var service = ParentVM.ServiceProvider.GetService<IInstanceViewerService>();
            service.Open(Component, Geometry);
        }

        /// <summary>
        /// Always true, so the command is never disabled.
        /// </summary>
        private bool OnShowInstanceCommand_CanExecute()
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Builds one entry per geometry, each listing only this component, and hands the whole set
        /// to a single undo item. Geometry must not contain the same element twice, since
        /// Dictionary.Add throws on a duplicate key.
        /// </summary>
        public override void OnDisAssocComponent()
        {
            //Unasign from Geometry
            Dictionary<BaseGeometry, List<SimComponent>> toUnassign = new Dictionary<BaseGeometry, List<SimComponent>>();

            foreach (var geo in this.Geometry)
            {
                toUnassign.Add(geo, new List<SimComponent>() { Component });
            }

            var unassignItem = new ComponentUnassignUndoItem(toUnassign, ParentVM.ProjectData.ComponentGeometryExchange);
            ParentVM.UndoManager.Register(unassignItem);
        }

        public override void AttachEvents()
        {
            this.Component.PropertyChanged += Component_PropertyChanged;
        }

        public override void DetachEvents()
        {
            this.Component.PropertyChanged -= Component_PropertyChanged;
        }

        /// <summary>
        /// Only a change of the component's Name is forwarded; other properties are ignored.
        /// </summary>
        private void Component_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SimComponent.Name))
            {
                NotifyPropertyChanged(nameof(Name));
            }
        }
    }
}
