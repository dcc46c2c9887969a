namespace GeometryViewer.View.MainWindow
{
    /// <summary>
    /// Interaction logic for ViewRibbonTab.xaml
    /// </summary>
    public partial class ViewRibbonTab : Fluent.RibbonTabItem
    {
        /// <summary>
        /// Builds the tab content from its XAML.
        /// </summary>
        public ViewRibbonTab()
        {
            InitializeComponent();
        }
    }
}
