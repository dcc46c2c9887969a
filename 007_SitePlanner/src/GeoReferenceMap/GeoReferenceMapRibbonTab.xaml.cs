/*
 * Code-behind for a Fluent ribbon tab whose constructor only loads the content defined in its
 * XAML.
 */
using Fluent;
using System.Windows;
using System.Windows.Controls;

namespace SitePlanner.GeoReferenceMap
{
    /// <summary>
    /// Interaction logic for GeoReferenceMapRibbonTab.xaml
    /// </summary>
    public partial class GeoReferenceMapRibbonTab : RibbonTabItem
    {
        public GeoReferenceMapRibbonTab()
        {
            InitializeComponent();
        }
    }
}
