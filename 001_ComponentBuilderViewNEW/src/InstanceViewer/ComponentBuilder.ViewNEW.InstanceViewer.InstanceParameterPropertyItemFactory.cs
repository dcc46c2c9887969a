/*
 * Lets the property editor build rows for instance parameters in their own way. Categories are
 * created as plain ones, while a row whose first item is described by an
 * InstanceParameterPropertyDescriptor becomes an InstanceParameterPropertyItemsRow bound to that
 * descriptor's parameter.
 */
using SIMULTAN.UI.Controls.PropertyEditor;
using System.Collections.Generic;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.InstanceViewer
{
    /// <summary>
    /// Creates custom <see cref="PropertyItemsRow"/> and <see cref="PropertyItemsCategory"/> for <see cref="InstanceParameterPropertyDescriptor"/>
    /// </summary>
    public class InstanceParameterPropertyItemFactory : IPropertyItemsFactory
    {
        /// <inheritdoc />
        public PropertyItemsCategory GenerateCategory(string name, string sortKey, PropertyItemsGroup group)
        {
            return new PropertyItemsCategory(name, sortKey, group);
        }

        /// <inheritdoc />
        public PropertyItemsRow GenerateRow(List<object> items, Dictionary<object, PropertyDescriptor> descriptors, PropertyItemsCategory category)
        {
            // Only the first item decides the row type. items must not be empty and its first
            // entry must be a key in descriptors, otherwise the indexers throw.
            InstanceParameterPropertyDescriptor descriptor = descriptors[items[0]] as InstanceParameterPropertyDescriptor;
            if (descriptor != null) return new InstanceParameterPropertyItemsRow(descriptor.Parameter, items, descriptors, category);

            return new PropertyItemsRow(items, descriptors, category);
        }
    }
}
