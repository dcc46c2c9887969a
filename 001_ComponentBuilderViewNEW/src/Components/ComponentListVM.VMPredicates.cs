using ComponentBuilder.ViewNEW.Components.Components;
using SIMULTAN.Data.Components;
using SIMULTAN.UI.Controls;
using System;
using System.Collections.Generic;

namespace ComponentBuilder.ViewNEW.Components
{
    /// <summary>
    /// Shows a list of all components within a project
    /// </summary>
    public partial class ComponentListVM : BaseDockWidgetVM
    {

        /// <summary>
        /// Filter Predicates for "container from item search"
        /// </summary>
        private static Dictionary<Type, Predicate<(object, SimSlot)>> getVMPredicates = new()
        {
            { typeof(ComponentListReferenceVM), (x)=> ((ComponentListReferenceVM)x.Item1).Slot == x.Item2 },
            { typeof(ComponentListReferencePlaceholderVM), (x) => ((ComponentListReferencePlaceholderVM)x.Item1).Slot == x.Item2 },
        };
    }
}
