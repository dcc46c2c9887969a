/*
 * Narrows flow networks to those not tied to any loaded geometry.
 */
using SIMULTAN.Data.FlowNetworks;
using System.Linq;
using SIMULTAN.UI.Filters;

namespace GeometryViewer.View.LinkNetwork
{
    public class UnusedNetworkFilter : BaseFilter<SimFlowNetwork>
    {
        private MainWindowVM parentVM;

        public UnusedNetworkFilter(MainWindowVM parentVM)
        {
            this.parentVM = parentVM;
        }

        protected override bool IsMatchInternal(SimFlowNetwork item)
        {
            // Matches when the network has no geometry file (-1) or when no loaded model's file
            // key equals its index.
            if(item.IndexOfGeometricRepFile == -1 || !parentVM.Models.Any(x => x.File.Key == item.IndexOfGeometricRepFile))
            {
                return true;
            }

            return false;
        }

        public override bool IsExpansionPreserving => false;
    }
}
