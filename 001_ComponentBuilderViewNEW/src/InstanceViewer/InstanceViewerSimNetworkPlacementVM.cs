/*
 * Shows a sim-network placement as a child row, named after its block and that block's parent
 * network, with a display state derived from the placement's instance type. Go-to navigates to
 * this single placement.
 */
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI.Controls.TypeEditors;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.InstanceViewer
{
    public class InstanceViewerSimNetworkPlacementVM : InstanceViewerPlacementVM
    {
        private const SimInstanceType FirstStateMask = (SimInstanceType)803;
        private const SimInstanceType SecondStateMask = (SimInstanceType)1228;

        public override string Name
        {
            get
            {
                // Only network blocks get a name; any other element yields an empty string, which
                // sorts ahead of named rows in the parent's ascending view.
                switch (this.NetworkPlacement.NetworkElement)
                {
                    case SimNetworkBlock networkNode:
                        return string.Format(Lang.CM_INSTANCE_SIMNETWORKBLOCK_FORMAT, networkNode.Name, networkNode.ParentNetwork.Name);
                    default:
                        return string.Empty;
                }
            }
        }


        public override SimInstancePlacement Placement => NetworkPlacement;


        public ComponentInstanceState InstanceState
        {
            get
            {
                // A new state object is built on every read, so it follows later changes to the
                // instance type; it is masked with each of the two constants, and the last two
                // arguments are always false.
                return new ComponentInstanceState(NetworkPlacement.InstanceType, NetworkPlacement.InstanceType & FirstStateMask, NetworkPlacement.InstanceType & SecondStateMask, false, false);
            }
        }


        public SimInstancePlacementSimNetwork NetworkPlacement { get; }

        public InstanceViewerSimNetworkPlacementVM(SimInstancePlacementSimNetwork placement, InstanceViewerWidgetVM instanceViewerWidgetVM, IServicesProvider serviceProvider) : base(instanceViewerWidgetVM, serviceProvider)
        {
            this.NetworkPlacement = placement;
        }

        protected override void OnGoToCommand()
        {
            // Wrapped in a one-element array because the widget's go-to takes a collection, which
            // the instance row fills with all of its placements.
            this.InstanceViewerWidgetVM.GoToPlacements(new[] { this.Placement });
        }
    }
}
