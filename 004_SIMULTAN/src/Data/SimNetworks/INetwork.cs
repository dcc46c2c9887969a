using System.ComponentModel;

namespace SIMULTAN.Data.SimNetworks
{
    /// <summary>
    /// Common interface of the two kinds of networks (<see cref="SimNetwork"/> and
    /// <see cref="FlowNetworks.SimFlowNetwork"/>), used by the network lists and their filters
    /// </summary>
    public interface INetwork : INotifyPropertyChanged
    {
        /// <summary>
        /// The id of the network
        /// </summary>
        SimId Id { get; }

        /// <summary>
        /// The name of the network
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// True when the network is nested in another network
        /// </summary>
        bool HasParent { get; }

        /// <summary>
        /// Key of the geometry resource the network is converted to, -1 when there is none
        /// </summary>
        int IndexOfGeometricRepFile { get; set; }
    }
}
