using System;
using SIMULTAN.Data;
using SIMULTAN.UI.Utils;
using SIMULTAN.Data.SimMath;
using System.Windows;
using ComponentBuilder.ViewNEW.Components.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Excel;

namespace ComponentBuilder.ViewNEW.Components
{
    /// <summary>
    /// Contains util methods for <see cref="ComponentListVM"/>
    /// </summary>
    public static class ComponentListUtils
    {
        /// <summary>
        /// Gets the root component for the given viewmodel
        /// </summary>
        /// <param name="vm">The viewmodel</param>
        /// <returns>The root viewmodel</returns>
        public static BaseComponentListVM GetRootComponent(BaseComponentListVM vm)
        {
            // Walks up only through component parents and stops at the first non-component parent,
            // such as a slot, which returns null. The result is therefore the topmost component,
            // or vm itself when vm has no component parent.
            if (vm is null) throw new ArgumentNullException(nameof(vm));
            var current = vm;
            while (current.Parent is ComponentListComponentVM parent) current = parent;
            return current;
        }
        
        
    }
}
