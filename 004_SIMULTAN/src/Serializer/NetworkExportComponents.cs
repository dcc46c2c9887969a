using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimNetworks;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Serializer
{
    /// <summary>
    /// Finds the components placed in SimNetworks, for the exporters which write networks together with their components
    /// (<see cref="JSON.JSONExporter"/>, <see cref="XMI.XMIExporter"/>)
    /// </summary>
    internal static class NetworkExportComponents
    {
        /// <summary>
        /// Returns the components of the blocks and ports of the networks and of all their subnetworks, each once
        /// </summary>
        /// <param name="networks">The networks</param>
        /// <returns>The components placed in the networks</returns>
        internal static IEnumerable<SimComponent> PlacedComponents(IEnumerable<SimNetwork> networks)
        {
            return networks.SelectMany(x => AllElements(x))
                .OfType<IElementWithComponent>()
                .Select(x => x.ComponentInstance?.Component)
                .Where(x => x != null)
                .Distinct();
        }

        private static IEnumerable<BaseSimNetworkElement> AllElements(SimNetwork network)
        {
            foreach (var element in network.Ports)
                yield return element;
            foreach (var element in network.ContainedElements)
            {
                yield return element;
                if (element is SimNetwork subNetwork)
                {
                    foreach (var child in AllElements(subNetwork))
                        yield return child;
                }
                else
                {
                    foreach (var port in element.Ports)
                        yield return port;
                }
            }
        }
    }
}
