using System.Windows;

// The default styles of the controls of this library (the dialog templates) are in Themes/Generic.xaml
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
