/*
 * Code-behind of the Home ribbon tab; the constructor loads the XAML-defined content through
 * InitializeComponent, and the click handler reads its HomeRibbonVM from DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Fluent;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI;

    namespace GeometryViewer.View.MainWindow
{
    public partial class HomeRibbonTab : RibbonTabItem
    {
        public HomeRibbonTab()
        {
            this.InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            HomeRibbonVM vm = (HomeRibbonVM)this.DataContext;
        }
    }
}
