/*
 * Shows a flow network placement as a child row, named after its network node and that node's
 * network, with a display state derived from the placement's instance type.
 */
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.FlowNetworks;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI.Controls.TypeEditors;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.InstanceViewer
{
    public class InstanceViewerNetworkPlacementVM : InstanceViewerPlacementVM
    {
        private const SimInstanceType FirstStateMask = (SimInstanceType)803;
        private const SimInstanceType SecondStateMask = (SimInstanceType)1228;

        public override string Name
        {
            get
            {
                // Only flow network nodes get a name; any other element yields an empty string,
                // which sorts ahead of named rows in the parent's ascending view.
                switch (this.NetworkPlacement.NetworkElement)
                {
                    case SimFlowNetworkNode networkNode:
                        return string.Format(Lang.CM_INSTANCE_NETWORKNODE_FORMAT, networkNode.Name, networkNode.Network.Name);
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
                // A new state object is built on every read from the current instance type, masked
                // with each of the two constants; the last two arguments are always false.
                return new ComponentInstanceState(NetworkPlacement.InstanceType, NetworkPlacement.InstanceType & FirstStateMask, NetworkPlacement.InstanceType & SecondStateMask, false, false);
            }
        }


        public SimInstancePlacementNetwork NetworkPlacement { get; }

        public InstanceViewerNetworkPlacementVM(SimInstancePlacementNetwork placement, InstanceViewerWidgetVM instanceViewerWidgetVM, IServicesProvider serviceProvider) : base(instanceViewerWidgetVM, serviceProvider)
        {
            this.NetworkPlacement = placement;
        }

        protected override void OnGoToCommand()
        {
        }
    }
}
