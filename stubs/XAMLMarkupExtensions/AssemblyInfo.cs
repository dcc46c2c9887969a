// Stands in for the assembly attributes of the XAMLMarkupExtensions package.
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://github.com/XAMLMarkupExtensions/XAMLMarkupExtensions", "XAMLMarkupExtensions.Base")]
