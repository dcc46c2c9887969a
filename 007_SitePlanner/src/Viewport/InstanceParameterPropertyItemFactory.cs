/*
 * Property-editor factory that builds instance-parameter categories. For each row it decides
 * whether to build an instance-parameter row, based on the kind of property descriptor.
 */
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Controls.PropertyEditor.InstanceParameters;
using System.Collections.Generic;
using System.ComponentModel;

namespace SitePlanner.Viewport
{
    public class InstanceParameterPropertyItemFactory : IPropertyItemsFactory
    {
        public PropertyItemsCategory GenerateCategory(string name, string sortKey, PropertyItemsGroup group) =>
            new InstanceParameterComponentItemsCategory(name, sortKey, group);

        public PropertyItemsRow GenerateRow(List<object> items, Dictionary<object, PropertyDescriptor> descriptors, PropertyItemsCategory category)
        {
            // Only the descriptor of the first item decides the row type. The list must not be
            // empty and that item must be a key in descriptors, or the index or dictionary lookup
            // throws.
            if (descriptors[items[0]] is InstanceParameterPropertyDescriptor pDescr)
            {
                return new InstanceParameterPropertyItemsRow(pDescr.Parameter, items, descriptors, category);
            }
            else
            {
                return new PropertyItemsRow(items, descriptors, category);
            }
        }
    }
}
