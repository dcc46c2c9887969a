using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimNetworks;
using System.Collections.Generic;

namespace SIMULTAN.UI.Services
{
    /// <summary>
    /// Shows a component in the component list of the project
    /// </summary>
    public interface IJumpToService
    {
        /// <summary>
        /// Opens the list that holds the component, selects the component and scrolls to it
        /// </summary>
        /// <param name="component">The component</param>
        void JumpTo(SimComponent component);
    }

    /// <summary>
    /// Shows an element of a simulation network in the network editor
    /// </summary>
    public interface IJumpToSimNetworkElementService
    {
        /// <summary>
        /// Opens the editor of the network that holds the element and selects the element
        /// </summary>
        /// <param name="networkElement">The element</param>
        /// <param name="additive">True to add the element to the selection, False to select only the element</param>
        void JumpTo(ISimNetworkElement networkElement, bool additive = false);
    }

    /// <summary>
    /// Shows the instances of a component
    /// </summary>
    public interface IInstanceViewerService
    {
        /// <summary>
        /// Opens the instance viewer of a component
        /// </summary>
        /// <param name="component">The component</param>
        void Open(SimComponent component);

        /// <summary>
        /// Opens the instance viewer of a component, showing the instances placed in some geometries
        /// </summary>
        /// <param name="component">The component</param>
        /// <param name="geometry">The geometries whose instances are shown</param>
        void Open(SimComponent component, IEnumerable<BaseGeometry> geometry);
    }
}
