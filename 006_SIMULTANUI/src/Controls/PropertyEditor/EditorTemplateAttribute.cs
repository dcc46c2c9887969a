using System;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// Names the data template with which the property editor edits a property. The template is looked up by
    /// <see cref="TemplateKey"/> in the resource dictionary at <see cref="ResourcePath"/>
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class EditorTemplateAttribute : Attribute
    {
        /// <summary>
        /// The dictionary with the editor templates of this library. Used when no <see cref="ResourcePath"/> is given
        /// </summary>
        private const string DefaultResourcePath = "pack://application:,,,/SIMULTAN.UI;Component/Stylesheets/PropertyEditor/EditorTemplates.xaml";

        /// <summary>
        /// The key of the data template
        /// </summary>
        public string TemplateKey { get; }

        /// <summary>
        /// The pack uri of the resource dictionary that holds the template
        /// </summary>
        public string ResourcePath { get; set; } = DefaultResourcePath;

        /// <summary>
        /// Creates a new attribute
        /// </summary>
        /// <param name="templateKey">The key of the data template</param>
        public EditorTemplateAttribute(string templateKey)
        {
            this.TemplateKey = templateKey;
        }
    }
}
