// Stand-in for HelixToolkit.Wpf.SharpDX: the package's XML namespace for XAML.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://helix-toolkit.org/wpf/SharpDX", "HelixToolkit.Wpf.SharpDX")]
[assembly: XmlnsPrefix("http://helix-toolkit.org/wpf/SharpDX", "hx")]
