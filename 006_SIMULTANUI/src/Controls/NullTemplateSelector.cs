using System.Windows;
using System.Windows.Controls;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// A simple DataTemplateSelector which selects one template if a property si null and orhterwise uses another one.
    /// </summary>
    public class NullTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// The Template, which is taken when the property is != null
        /// </summary>
        public DataTemplate Template { get; set; }
        /// <summary>
        /// The Template, which is taken when the property is == null
        /// </summary>
        public DataTemplate NullTemplate { get; set; }

        /// <summary>
        /// Selects the right template for the data contet item
        /// </summary>
        /// <param name="item">The data context of the object to be displayed</param>
        /// <param name="container">The control or view which uses this template slector</param>
        /// <returns>The selected template</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Only null counts as empty. Any other item, including an empty string or zero, gets
            // Template. If the chosen property is unset, null is returned.
            if (item == null)
            {
                return NullTemplate;
            }

            return Template;
        }
    }
}
