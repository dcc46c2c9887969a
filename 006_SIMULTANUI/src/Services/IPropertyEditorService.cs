using SIMULTAN.UI.Controls.PropertyEditor;
using System.Collections.Generic;

namespace SIMULTAN.UI.Services
{
    /// <summary>
    /// The property editor of the application: shows the properties of the selected objects
    /// </summary>
    public interface IPropertyEditorService
    {
        /// <summary>
        /// The groups of properties shown. Null when nothing is shown
        /// </summary>
        IReadOnlyCollection<PropertyItemsGroup> Items { get; }

        /// <summary>
        /// Shows other properties
        /// </summary>
        /// <param name="items">The groups of properties</param>
        /// <param name="dispose">True to dispose the groups when they are replaced or cleared</param>
        void SetItems(IReadOnlyCollection<PropertyItemsGroup> items, bool dispose = true);

        /// <summary>
        /// Shows no properties
        /// </summary>
        void ClearItems();
    }
}
