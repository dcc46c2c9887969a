using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace SIMULTAN.UI.Controls.ContextMenuSelectors
{
    /// <summary>
    /// Chooses the context menu of a tree row by the type of the row's content
    /// </summary>
    public class ContextMenuSelector
    {
        /// <summary>
        /// The context menu of each content type
        /// </summary>
        public Dictionary<Type, ContextMenu> Menus { get; } = new Dictionary<Type, ContextMenu>();

        /// <summary>
        /// Returns the menu of the type, or of its nearest base type that has one
        /// </summary>
        /// <param name="type">The type of the content</param>
        /// <returns>The menu, or null when neither the type nor a base type has one</returns>
        public ContextMenu GetMenu(Type type)
        {
            while (type != null)
            {
                if (Menus.TryGetValue(type, out var menu))
                    return menu;
                type = type.BaseType;
            }
            return null;
        }
    }
}
