/*
 * Ribbon window showing a XamlResourceListVM, set as DataContext before InitializeComponent builds
 * the XAML content.
 */
using Fluent;

namespace ComponentBuilder.ViewNEW.XamlImageViewer
{
    /// <summary>
    /// Interaction logic for XamlResourceListWindow.xaml
    /// </summary>
    public partial class XamlResourceListWindow : RibbonWindow
    {
        public XamlResourceListWindow(XamlResourceListVM vm)
        {
            this.DataContext = vm;
            InitializeComponent();
        }
    }
}
