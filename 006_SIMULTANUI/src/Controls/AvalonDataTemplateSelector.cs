using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// Template selector for the content of docking manager items: picks the template whose DataType is the type of the
    /// content (or one of its base types, the nearest first)
    /// </summary>
    public class AvalonDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// The templates to choose from
        /// </summary>
        public List<DataTemplate> Templates { get; } = new List<DataTemplate>();

        /// <inheritdoc />
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            for (var type = item?.GetType(); type != null; type = type.BaseType)
            {
                var template = Templates.FirstOrDefault(x => type.Equals(x.DataType));
                if (template != null)
                    return template;
            }

            return base.SelectTemplate(item, container);
        }
    }
}
