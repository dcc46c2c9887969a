/*
 * Picks the DataTemplate a property row is shown with. Each call first makes sure the default
 * template dictionary is loaded. A row's own EditorTemplate is then looked up in its resource
 * dictionary. Failing that, the selector falls back to a template keyed by the row's value type,
 * then the shared enum template, then a resource found from the container, and last the base
 * selector. Every dictionary is parsed once per URI into a static cache shared by all selector
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// Template selector for the <see cref="PropertyEditor"/>
    /// <para>if there are multiple <see cref="EditorTemplate"/>s 
    /// defined for an <see cref="PropertyDescriptor"/> the
    /// key for the last one found will be returned</para>
    /// </summary>
    public class EditorTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Process-wide cache keyed by pack URI, so each XAML dictionary is read and parsed only
        /// once. Entries are never removed.
        /// </summary>
        private static Dictionary<Uri, ResourceDictionary> loadedDictionaries = new Dictionary<Uri, ResourceDictionary>();
        private static readonly Uri defaultDictionaryUri = new Uri("pack://application:,,,/SIMULTAN.UI;Component/Stylesheets/PropertyEditor/EditorTemplates.xaml");

        /// <inheritdoc/>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The default dictionary is loaded lazily here because the type-based lookups below
            // index it unconditionally.
            if (!loadedDictionaries.ContainsKey(defaultDictionaryUri))
            {
                //load dictionary
                System.Windows.Resources.StreamResourceInfo info = Application.GetResourceStream(defaultDictionaryUri);
                loadedDictionaries.Add(defaultDictionaryUri, System.Windows.Markup.XamlReader.Load(info.Stream) as ResourceDictionary);
            }

            // Becomes null if the container is not a FrameworkElement, which skips the type-based
            // fallback.
            FrameworkElement control = container as FrameworkElement;

            PropertyItemsRow property = item as PropertyItemsRow;

            //look for editor templates
            if (property != null && property.EditorTemplate != null)
            {
                // ResourcePath must be an absolute URI string; the Uri constructor throws for a
                // relative one.
                Uri dictUri = new Uri(property.EditorTemplate.ResourcePath);
                // load dictionary
                if (!loadedDictionaries.ContainsKey(dictUri))
                {
                    //load dictionary
                    System.Windows.Resources.StreamResourceInfo info = Application.GetResourceStream(dictUri);
                    loadedDictionaries.Add(dictUri, System.Windows.Markup.XamlReader.Load(info.Stream) as ResourceDictionary);
                }

                // The ResourceDictionary indexer returns null for a missing key, so a missing or
                // non-DataTemplate entry falls through to the type lookup instead of throwing.
                if (loadedDictionaries[dictUri][property.EditorTemplate.TemplateKey] is DataTemplate template)
                    return template;
            }

            if (control != null && property != null)
            {
                // Matches templates declared with a DataType; for example, ValueType int looks for
                // DataTemplateKey(typeof(int)).
                var key = new DataTemplateKey(property.ValueType);
                var editorTemplate = loadedDictionaries[defaultDictionaryUri][key] as DataTemplate;
                // An enum without a template of its own takes the template of all enums
                if (editorTemplate == null && property.ValueType.IsEnum)
                    editorTemplate = loadedDictionaries[defaultDictionaryUri][new DataTemplateKey(typeof(Enum))] as DataTemplate;
                if (editorTemplate != null)
                    return editorTemplate;

                // TryFindResource walks up the container's resource tree to the application
                // resources and returns null instead of throwing when the key is absent.
                editorTemplate = control.TryFindResource("DT_PropertyEditor_DefaultEditorTemplate") as DataTemplate;
                if (editorTemplate != null)
                    return editorTemplate;
            }
            // Reached for unknown items or when nothing matched; WPF's base implementation returns
            // null.
            return base.SelectTemplate(item, container);
        }
    }
}
