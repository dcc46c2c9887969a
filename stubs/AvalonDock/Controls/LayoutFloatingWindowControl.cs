// Stands in for AvalonDock.Controls.LayoutFloatingWindowControl of the AvalonDock package.
using System.Windows;

namespace AvalonDock.Controls
{
    /// <summary>
    /// A window holding contents taken out of the main window. This stand-in keeps every content
    /// docked, so <see cref="DockingManager.FloatingWindows"/> holds none.
    /// </summary>
    public abstract class LayoutFloatingWindowControl : Window
    {
    }
}
