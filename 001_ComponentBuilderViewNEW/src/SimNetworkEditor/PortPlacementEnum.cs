/*
 * Four sides for placing a port; Top is 0, so it is the default value.
 */
using System.Windows.Markup;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    public enum PortPlacementEnum
    {
        Top,
        Left,
        Bottom,
        Right,
    }
}
