using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ComponentBuilder.ViewNEW.NetworkList
{
    /// <summary>
    /// Returns the correct DataTemplate, independently if the NetworkList is set
    /// to IsReadOnlyList true or false (both cases happen at the same time!)
    /// </summary>
    public class NetworkListDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// All DataTemplates that should be used when NetworkListVM.IsReadOnlyList is false
        /// </summary>
        public List<DataTemplate> Templates { get; set; } = new List<DataTemplate>();
        /// <summary>
        /// All DataTemplates that should be used when NetworkListVM.IsReadOnlyList is true.
        /// </summary>
        public List<DataTemplate> ReadOnlyTemplates { get; set; } = new List<DataTemplate>();


        /// <inheritdoc/>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Any item not derived from BaseNetworkListVM causes an ArgumentException rather than
            // a default template.
            var networkListVM = item as BaseNetworkListVM;
            if (networkListVM != null)
            {
                // Templates are matched on the exact runtime type, so a template for a base class
                // does not match derived items.
                Type itemType = item.GetType();

                // First search templates for readonly
                if (networkListVM.NetworkListVM.IsReadOnlyList)
                {
                    // In a read-only list the first matching read-only template wins. Without one,
                    // the normal Templates are searched, and null is returned if neither matches.
                    var dataTemplate = ReadOnlyTemplates.FirstOrDefault(x => x.DataType as Type == itemType);
                    if (dataTemplate != null)
                    {
                        return dataTemplate;
                    }
                }

                // Search always for templates (every template is working for readonly and non-readonly)
                return Templates.FirstOrDefault(x => x.DataType as Type == itemType);

            }
            else
            {
                throw new ArgumentException("Only items derived from BaseNetworkListVM are supported");
            }
        }
    }
}
