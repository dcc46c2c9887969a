using System.Collections.Generic;
using System.ComponentModel;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// Creates the categories and rows of a <see cref="PropertyItemsGroup"/>, so that a group can show some properties
    /// with rows of its own kind
    /// </summary>
    public interface IPropertyItemsFactory
    {
        /// <summary>
        /// Creates a category
        /// </summary>
        /// <param name="name">The name of the category</param>
        /// <param name="sortKey">The key by which the categories are sorted</param>
        /// <param name="group">The group the category belongs to</param>
        /// <returns>The category</returns>
        PropertyItemsCategory GenerateCategory(string name, string sortKey, PropertyItemsGroup group);

        /// <summary>
        /// Creates the row of one property of all objects of the group
        /// </summary>
        /// <param name="items">The objects</param>
        /// <param name="descriptors">The descriptor of the property for each object</param>
        /// <param name="category">The category the row belongs to</param>
        /// <returns>The row</returns>
        PropertyItemsRow GenerateRow(List<object> items, Dictionary<object, PropertyDescriptor> descriptors, PropertyItemsCategory category);
    }
}
