using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.Components;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.InstanceViewer
{
    /// <summary>
    /// Entry of the instance viewer for one instance of a component
    /// </summary>
    public class InstanceViewerInstanceVM : BaseInstanceListItemVM
    {
        /// <summary>
        /// The instance
        /// </summary>
        public SimComponentInstance GeometricRelation { get; }

        /// <summary>
        /// The group that shows this entry (set when the entry is added to a group)
        /// </summary>
        public InstanceViewerGroupVM Group { get; set; }

        /// <summary>
        /// The name of the instance
        /// </summary>
        public string Name
        {
            get => GeometricRelation.Name;
            set => GeometricRelation.Name = value;
        }

        /// <summary>
        /// Deletes the selected instances
        /// </summary>
        public ICommand DeleteCommand => InstanceViewerWidgetVM.DeleteCommand;

        /// <summary>
        /// Opens the geometry or network of the selected instance
        /// </summary>
        public ICommand OpenCommand => InstanceViewerWidgetVM.OpenGeometryOrNetwork;

        private MainWindowVM mainWindowVM;

        /// <summary>
        /// Creates a new <see cref="InstanceViewerInstanceVM"/>
        /// </summary>
        /// <param name="instance">The instance</param>
        /// <param name="mainWindowVM">The main window</param>
        /// <param name="instanceViewerWidgetVM">The instance viewer holding the entry</param>
        /// <param name="serviceProvider">The service provider</param>
        public InstanceViewerInstanceVM(SimComponentInstance instance, MainWindowVM mainWindowVM, InstanceViewerWidgetVM instanceViewerWidgetVM,
            IServicesProvider serviceProvider) : base(instanceViewerWidgetVM, serviceProvider)
        {
            this.GeometricRelation = instance;
            this.mainWindowVM = mainWindowVM;
            this.GeometricRelation.PropertyChanged += this.Instance_PropertyChanged;
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SimComponentInstance.Name))
                NotifyPropertyChanged(nameof(Name));
        }

        /// <inheritdoc />
        public override void GetSelectedItems(List<BaseInstanceListItemVM> resultList)
        {
            if (IsSelected)
                resultList.Add(this);
        }
    }
}
