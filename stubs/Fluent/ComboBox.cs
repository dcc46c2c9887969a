// Stands in for Fluent.ComboBox of the Fluent.Ribbon package.
namespace Fluent
{
    /// <summary>
    /// A combo box in a ribbon group.
    /// </summary>
    public class ComboBox : System.Windows.Controls.ComboBox
    {
    }
}
