using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;

namespace SIMULTAN.UI.Controls.PropertyEditor.InstanceParameters
{
    /// <summary>
    /// Generates PropertyItemsCategories and PropertyItemsRows for InstanceParameters
    /// </summary>
    public class InstanceParameterItemFactory : IPropertyItemsFactory
    {
        /// <summary>
        /// Generate a category
        /// </summary>
        /// <param name="name">The name of the category</param>
        /// <param name="sortKey">The sort key of this category</param>
        /// <param name="group">The group of this category</param>
        /// <returns>The generated category</returns>
        public PropertyItemsCategory GenerateCategory(string name, string sortKey, PropertyItemsGroup group)
        {
            return new InstanceParameterComponentItemsCategory(name, sortKey, group);
        }

        /// <summary>
        /// Generate a row
        /// </summary>
        /// <param name="items">All items of the row</param>
        /// <param name="descriptors">All descriptors of the row</param>
        /// <param name="category">The category this row belongs to</param>
        /// <returns>The generated property row</returns>
        public PropertyItemsRow GenerateRow(List<object> items, Dictionary<object, PropertyDescriptor> descriptors, PropertyItemsCategory category)
        {
            // Only the first item's descriptor decides the row type. items must be non-empty and
            // items[0] must be a key in descriptors, otherwise the lookup throws.
            InstanceParameterPropertyDescriptor InstanceParameterDescriptor = descriptors[items[0]] as InstanceParameterPropertyDescriptor;

            // Display an instance parameter row if the property represents an instance parameter
            if (InstanceParameterDescriptor != null)
            {
                // The row is built around the parameter of the first item's descriptor only. Any
                // other items share that row.
                return new InstanceParameterPropertyItemsRow(InstanceParameterDescriptor.Parameter, items, descriptors, category);
            }
            else
                return new PropertyItemsRow(items, descriptors, category);
        }
    }
}
