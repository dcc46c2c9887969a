// Stands in for Fluent.RibbonWindow of the Fluent.Ribbon package.
using System.Windows;

namespace Fluent
{
    /// <summary>
    /// The window holding a ribbon. This stand-in keeps the standard window frame.
    /// </summary>
    public class RibbonWindow : Window
    {
    }
}
