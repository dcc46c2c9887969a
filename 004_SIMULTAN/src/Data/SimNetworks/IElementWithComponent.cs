using SIMULTAN.Data.Components;
using System.ComponentModel;

namespace SIMULTAN.Data.SimNetworks
{
    /// <summary>
    /// A network element a component can be assigned to (through an instance placed on it)
    /// </summary>
    public interface IElementWithComponent : INotifyPropertyChanged
    {
        /// <summary>
        /// The instance placed on this element, null when no component is assigned
        /// </summary>
        SimComponentInstance ComponentInstance { get; }
    }
}
