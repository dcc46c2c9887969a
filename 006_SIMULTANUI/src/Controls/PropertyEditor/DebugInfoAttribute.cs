using System;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// Marks a property that only helps debugging (for example an id). The property editor shows it only
    /// while debug information is switched on (<see cref="Debugging.DebuggingManager.ShowDebugInfo"/>)
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DebugInfoAttribute : Attribute
    {
    }
}
