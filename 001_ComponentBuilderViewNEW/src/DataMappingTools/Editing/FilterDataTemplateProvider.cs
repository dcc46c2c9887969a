using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Editing
{
    /// <summary>
    /// Selects Dependency property data templates
    /// </summary>
    public class FilterDataTemplateProvider : DataTemplateSelector
    {
        /// <summary>
        /// Gets the templates for the different item types
        /// </summary>
        public List<DataTemplate> Templates { get; } = new List<DataTemplate>();

        /// <inheritdoc />
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item yields no template so WPF uses its default.
            if (item == null)
                return null;

            // Matches on the exact runtime type only; a subclass of a template's DataType finds no
            // template and yields null.
            return this.Templates.FirstOrDefault(x => x.DataType == item.GetType());
        }
    }
}
