using SIMULTAN.Data.SimNetworks;

namespace SIMULTAN.UI.Controls.TypeEditors
{
    /// <summary>
    /// Holds information about the geometric representation of a network: whether a geometry file is linked to it
    /// and whether that file exists
    /// </summary>
    public class NetworkGeometryState
    {
        /// <summary>
        /// True when the network is linked to a geometry file (<see cref="INetwork.IndexOfGeometricRepFile"/> is set),
        /// even when that file is missing. Such a link can be removed
        /// </summary>
        public bool HasSetParentInGeometry { get; }

        /// <summary>
        /// True when the network is linked to a geometry file and that file exists, so the geometry can be opened
        /// </summary>
        public bool HasGeometricRep { get; }

        /// <summary>
        /// Creates a new NetworkGeometryState
        /// </summary>
        /// <param name="network">The network (a <see cref="SimNetwork"/> or a flow network)</param>
        /// <param name="geometryFileExists">True when the resource with the key <see cref="INetwork.IndexOfGeometricRepFile"/>
        /// exists</param>
        public NetworkGeometryState(INetwork network, bool geometryFileExists)
        {
            this.HasSetParentInGeometry = network.IndexOfGeometricRepFile >= 0;
            this.HasGeometricRep = this.HasSetParentInGeometry && geometryFileExists;
        }
    }
}
