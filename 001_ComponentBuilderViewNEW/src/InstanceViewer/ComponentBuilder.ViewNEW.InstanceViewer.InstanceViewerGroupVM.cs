using SIMULTAN.Data.Components;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.TypeEditors;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.InstanceViewer
{
    /// <summary>
    /// Groupes <see cref="InstanceViewerInstanceVM"/> based on their <see cref="SimInstanceType"/>
    /// </summary>
    public class InstanceViewerGroupVM : BaseInstanceListItemVM
    {
        /// <summary>
        /// Gets the instance type
        /// </summary>
        public SimInstanceType InstanceType { get; }

        private ComponentInstanceState instanceState;
        /// <summary>
        /// Gets or sets the instance state for this group.
        /// </summary>
        public ComponentInstanceState InstanceState
        {
            get { return this.instanceState; }
            set { this.instanceState = value; NotifyPropertyChanged(); }
        }

        /// <summary>
        /// Gets or sets the filtered children
        /// </summary>
        public ICollectionView InstancesView { get; private set; }
        /// <inheritdoc />
        public override System.Collections.IEnumerable Children => InstancesView;
        /// <inheritdoc />
        public override System.Collections.IEnumerable UnfilteredChildren => Instances;

        /// <summary>
        /// Gets the list of viewmodels for the child instances
        /// </summary>
        public ObservableCollection<InstanceViewerInstanceVM> Instances { get; } = new ObservableCollection<InstanceViewerInstanceVM>();

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="instanceType">The instance type for the child items</param>
        /// <param name="instanceViewerWidgetVM">The instance viewer widget that holds this view model</param>
        /// <param name="servicesProvider">The services provider</param>
        public InstanceViewerGroupVM(SimInstanceType instanceType, 
            InstanceViewerWidgetVM instanceViewerWidgetVM, 
            IServicesProvider servicesProvider) : base(instanceViewerWidgetVM, servicesProvider)
        {
            this.InstanceType = instanceType;
            // The geometry part of the type is masked with AllGeometry and the network part with
            // AllNetwork.
            this.InstanceState = new ComponentInstanceState(instanceType, instanceType & SimInstanceType.AllGeometry, instanceType & SimInstanceType.AllNetwork, false, false);

            // WPF's default view over an ObservableCollection is a ListCollectionView, so this
            // cast holds.
            var defView = (ListCollectionView)CollectionViewSource.GetDefaultView(this.Instances);
            defView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            // Live sorting reorders an item when its Name changes. LiveSortingProperties must name
            // the same property as the sort description.
            defView.IsLiveSorting = true;
            defView.LiveSortingProperties.Add("Name");
            // Only instance view models whose IsMatch is true are shown. Any other object is
            // hidden.
            defView.Filter = ViewFilter;
            InstancesView = defView;
        }

        /// <inheritdoc />
        public override void GetSelectedItems(List<BaseInstanceListItemVM> resultList)
        {
            // Iterates Instances rather than the view, so selected items that are filtered out are
            // still collected.
            foreach (var item in Instances)
                item.GetSelectedItems(resultList);
        }

        /// <inheritdoc />
        protected override void Dispose(bool isDisposing)
        {
            if (!IsDisposed)
            {
                // The group owns its child view models and disposes each of them once.
                Instances.ForEach(x => x.Dispose());
            }

            base.Dispose(isDisposing);
        }

        private bool ViewFilter(object obj)
        {
            var vm = obj as InstanceViewerInstanceVM;
            return vm != null && vm.IsMatch;
        }

        /// <inheritdoc />
        public override bool Filter(SIMULTAN.UI.Filters.IFilter filter, Regex highlightRegex)
        {
            var result = base.Filter(filter, highlightRegex);
            // The view does not re-run its filter when IsMatch changes, so it is refreshed after
            // each filter pass.
            InstancesView.Refresh();
            return result;
        }
    }
}
