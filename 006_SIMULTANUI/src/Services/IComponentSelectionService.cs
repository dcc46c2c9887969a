using SIMULTAN.Data.Components;
using SIMULTAN.UI.Filters;
using System.Collections.Generic;
using System.Windows;

namespace SIMULTAN.UI.Services
{
    /// <summary>
    /// Lets the user choose components or parameters of the project
    /// </summary>
    public interface IComponentSelectionService
    {
        /// <summary>
        /// Asks the user for a component
        /// </summary>
        /// <param name="filters">Decide which components are offered. All filters have to match</param>
        /// <param name="currentComponent">The component selected at first, or null</param>
        /// <param name="owner">The window the dialog belongs to. When null, the service's own window is used</param>
        /// <returns>The chosen component, or null when the user cancelled</returns>
        SimComponent SelectComponent(IEnumerable<IFilter<SimComponent>> filters, SimComponent currentComponent = null, Window owner = null);

        /// <summary>
        /// Asks the user for several components
        /// </summary>
        /// <param name="filters">Decide which components are offered. All filters have to match</param>
        /// <param name="currentComponent">The component selected at first, or null</param>
        /// <param name="window">The window the dialog belongs to. When null, the service's own window is used</param>
        /// <returns>The chosen components, or null when the user cancelled</returns>
        IEnumerable<SimComponent> SelectComponents(IEnumerable<IFilter<SimComponent>> filters, SimComponent currentComponent = null, Window window = null);

        /// <summary>
        /// Asks the user for a parameter
        /// </summary>
        /// <param name="filters">Decide which parameters are offered. All filters have to match</param>
        /// <param name="currentParameter">The parameter selected at first, or null</param>
        /// <param name="owner">The window the dialog belongs to. When null, the service's own window is used</param>
        /// <returns>The chosen parameter, or null when the user cancelled</returns>
        SimBaseParameter SelectParameter(IEnumerable<IFilter<SimBaseParameter>> filters, SimBaseParameter currentParameter = null, Window owner = null);
    }

    /// <summary>
    /// Lets the user choose an instance of a component
    /// </summary>
    public interface IComponentInstanceSelectionService
    {
        /// <summary>
        /// Asks the user for an instance of a component
        /// </summary>
        /// <param name="filters">Decide which components are offered. All filters have to match</param>
        /// <param name="currentInstance">The instance selected at first, or null</param>
        /// <param name="owner">The window the dialog belongs to. When null, the service's own window is used</param>
        /// <returns>The chosen instance, or null when the user cancelled</returns>
        SimComponentInstance SelectComponentInstance(IEnumerable<IFilter<SimComponent>> filters, SimComponentInstance currentInstance = null, Window owner = null);
    }
}
