using System.Linq;
using System.Windows;
using System.Windows.Input;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.SitePlanner;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Filters;
using SIMULTAN.Utils;
using SIMULTAN.Exchange;

namespace SitePlanner.ValueMapping
{
    /// <summary>
    /// The view model representing a control for associating components with <see cref="SitePlannerBuilding"/>s
    /// </summary>
    public class BuildingComponentControlVM : ServiceProviderVM
    {
        private SitePlannerBuilding building;
        private ComponentGeometryExchange componentGeometryExchange;

        /// <summary>
        /// The associated component
        /// </summary>
        public SimComponent Component { get; set; }

        /// <summary>
        /// True, if the associated component is empty
        /// </summary>
        public bool IsEmpty => Component is null;

        /// <summary>
        /// The name of the associated component
        /// </summary>
        public string Name => IsEmpty ? string.Empty : Component.Name;

        /// <summary>
        /// The command for associating a component
        /// </summary>
        public ICommand AssociateComponentCommand { get; private set; }

        /// <summary>
        /// The command for disassociating a component
        /// </summary>
        public ICommand DisassociateComponentCommand { get; private set; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="serviceProvider">The service provider</param>
        /// <param name="building">The building</param>
        /// <param name="sitePlannerCommunicator">The site planner communicator</param>
        public BuildingComponentControlVM(IServicesProvider serviceProvider, SitePlannerBuilding building, ComponentGeometryExchange sitePlannerCommunicator) : base(serviceProvider)
        {
            this.building = building;
            this.componentGeometryExchange = sitePlannerCommunicator;

            AssociateComponentCommand = new LCommand((x) => OnAssociateComponent());
            DisassociateComponentCommand = new LCommand((x) => OnDisassociateComponent());

            componentGeometryExchange.BuildingAssociationChanged += SitePlannerCommunicator_BuildingAssociationChanged;
            // Only the first associated component is shown; null when the building has none.
            Component = componentGeometryExchange.GetComponents(building).FirstOrDefault();
        }

        /// <summary>
        /// Disposes the instance
        /// </summary>
        /// <param name="disposing">True to dispose the resources</param>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                // Detaches only once, so repeated Dispose calls do not unsubscribe twice.
                componentGeometryExchange.BuildingAssociationChanged -= SitePlannerCommunicator_BuildingAssociationChanged;
            }

            base.Dispose(disposing);
        }

        private void OnAssociateComponent()
        {
            var selector = ServiceProvider.GetService<IComponentSelectionService>();

            // Offers only building-type components that are not already associated elsewhere,
            // except the current one.
            var filters = new System.Collections.Generic.List<IFilter<SimComponent>>()
            {
                new InstanceTypeFilter(SimInstanceType.SiteplannerBuilding), new ComponentNotAssociatedFilter(this.Component)
            };

            var comp = selector?.SelectComponent(filters, this.Component);

            //No component was selected or the component is the same as the selected component
            if (comp is null || comp == this.Component)
                return;

            // Component is set before Associate so the change event raised by the exchange reports
            // the new name.
            this.Component = comp;
            componentGeometryExchange.Associate(this.Component, this.building);
        }

        private void OnDisassociateComponent()
        {
            SimComponent toRemove = this.Component;
            // Cleared before Disassociate so the change notification sees the empty state.
            this.Component = null;

            componentGeometryExchange.Disassociate(toRemove, this.building);
        }

        /// <summary>
        /// Raised for any building change, not only this one; it re-notifies IsEmpty and Name, not
        /// Component.
        /// </summary>
        private void SitePlannerCommunicator_BuildingAssociationChanged(object sender, System.Collections.Generic.IEnumerable<SitePlannerBuilding> affected_buildings)
        {
            NotifyPropertyChanged(nameof(IsEmpty));
            NotifyPropertyChanged(nameof(Name));
        }
    }
}
