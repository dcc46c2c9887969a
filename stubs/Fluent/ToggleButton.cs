// Stands in for Fluent.ToggleButton of the Fluent.Ribbon package.
namespace Fluent
{
    /// <summary>
    /// A toggle button in a ribbon group.
    /// </summary>
    public class ToggleButton : System.Windows.Controls.Primitives.ToggleButton
    {
    }
}
