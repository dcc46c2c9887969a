using SIMULTAN.Data.SimMath;
using System.ComponentModel;

namespace SIMULTAN.Data.SimNetworks
{
    /// <summary>
    /// An element of a <see cref="SimNetwork"/>: a block, a port, a connector or a nested network
    /// </summary>
    public interface ISimNetworkElement : INotifyPropertyChanged
    {
        /// <summary>
        /// The id of the element
        /// </summary>
        SimId Id { get; }

        /// <summary>
        /// The name of the element
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// A description of the element
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// The color the element is drawn in
        /// </summary>
        SimColor Color { get; set; }

        /// <summary>
        /// The network that holds the element, null for a network on top level
        /// </summary>
        SimNetwork ParentNetwork { get; }
    }
}
