/*
 * Gathers every string resource of the current culture that parses as XAML into a list of key and
 * parsed-content pairs, sorted by key, for display.
 */
using SIMULTAN.UI.Localize;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Markup;

namespace ComponentBuilder.ViewNEW.XamlImageViewer
{
    public class XamlResourceVM
    {
        public object Content { get; }
        public string Key { get; }

        public XamlResourceVM(object content, string key)
        {
            this.Content = content;
            this.Key = key;
        }
    }

    public class XamlResourceListVM
    {
        public List<XamlResourceVM> Resources { get; } = new List<XamlResourceVM>();
        public XamlResourceListVM()
        {
            foreach (var manager in LocalizationProvider.Instance.ResourceManagers)
            {
                // createIfNotExists is false and tryParents is true: a set not already loaded
                // yields null and that manager is skipped.
                if (manager.GetResourceSet(System.Globalization.CultureInfo.CurrentCulture, false, true) != null)
                {
                    foreach (var value in manager.GetResourceSet(System.Globalization.CultureInfo.CurrentCulture, false, true).OfType<System.Collections.DictionaryEntry>())
                    {
                        // Only string values beginning with "<" are parsed, so plain text
                        // resources are skipped without a parse attempt.
                        if (value.Value is string xamlText && value.Key is string resourceKey && xamlText.StartsWith("<"))
                        {
                            try
                            {
                                var xamlObj = XamlReader.Parse(xamlText);
                                // Parsed FlowDocuments are left out; all other parsed objects are
                                // listed.
                                if (!(xamlObj is System.Windows.Documents.FlowDocument))
                                {
                                    this.Resources.Add(new XamlResourceVM(xamlObj, resourceKey));
                                }
                            }
                            catch (XamlParseException)
                            {
                                // Resources that fail to parse are skipped silently.
                                continue;
                            }
                        }
                    }
                }
            }

            // Sorted by key with string.CompareTo; equal keys from different managers are both
            // kept.
            this.Resources.Sort((x, y) => x.Key.CompareTo(y.Key));
        }
    }


}
