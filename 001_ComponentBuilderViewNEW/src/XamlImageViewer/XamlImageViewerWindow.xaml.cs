/*
 * Window hosting a XamlImageViewerVM: the view model becomes DataContext before
 * InitializeComponent, so XAML bindings resolve against it at once, and both Loaded and
 * Image_SizeChanged ask it to re-render the pixel preview.
 */
using Fluent;
using System.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.XamlImageViewer
{
    /// <summary>
    /// Interaction logic for XamlImageViewerWindow.xaml
    /// </summary>
    public partial class XamlImageViewerWindow : RibbonWindow
    {
        public XamlImageViewerWindow(XamlImageViewerVM vm)
        {
            this.DataContext = vm;
            InitializeComponent();
            this.Loaded += XamlImageViewerWindow_Loaded;
        }

        private void XamlImageViewerWindow_Loaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as XamlImageViewerVM).Resized();
        }

        private void Image_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            (this.DataContext as XamlImageViewerVM).Resized();
        }
    }
}
