using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.Components
{
    /// <summary>
    /// Custom data template selector for <see cref="ComponentEntryVM"/> and <see cref="ComponentCategoryVM"/> items
    /// Only works on items derived from <see cref="BaseComponentListVM"/> and searches all parents of the ItemType until a suitable data template is found
    /// </summary>
    public class ComponentListDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets/sets the data templates used for the <see cref="ComponentCategoryVM"/> and <see cref="ComponentEntryVM"/> items
        /// </summary>
        public List<DataTemplate> Templates { get; set; } = new List<DataTemplate>();

        /// <summary>
        /// Gets/sets the data templates used for the <see cref="ComponentCategoryVM"/> and <see cref="ComponentEntryVM"/> items in read only mode
        /// </summary>
        public List<DataTemplate> ReadOnlyTemplates { get; set; } = new List<DataTemplate>();

        /// <inheritdoc/>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Both lookups walk the inheritance chain, so a template for a base class covers
            // derived view models that have no template of their own.
            if (item is BaseComponentListVM listItem)
            {
                Type itemType = item.GetType();

                // Read-only lists first look for a read-only template. If none matches at any
                // level, they fall back to the normal templates.
                if (listItem.ComponentListVM.IsReadOnlyList)
                {
                    DataTemplate resROTemplate = ReadOnlyTemplates.FirstOrDefault(x => x.DataType == itemType);
                    // The loop stops at object, whose BaseType is null. If no template matches,
                    // the result stays null.
                    while (resROTemplate == null && itemType.BaseType != null)
                    {
                        resROTemplate = ReadOnlyTemplates.FirstOrDefault(x => x.DataType == itemType.BaseType);
                        itemType = itemType.BaseType;
                    }

                    if (resROTemplate != null)
                        return resROTemplate;
                }


                // default selector (used in the window)
                itemType = item.GetType();

                DataTemplate resTemplate = Templates.FirstOrDefault(x => x.DataType == itemType);
                while (resTemplate == null && itemType.BaseType != null)
                {
                    resTemplate = Templates.FirstOrDefault(x => x.DataType == itemType.BaseType);
                    itemType = itemType.BaseType;
                }
                // Can return null when no template matches any type in the chain. WPF then uses
                // its default presentation.
                return resTemplate;
            }
            else
            {
                // Any other item type throws instead of getting a default template.
                throw new ArgumentException("Only items derived from BaseComponentListVM are supported");
            }
        }
    }
}
