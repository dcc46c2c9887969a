using Fluent;
using System.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.Components
{
    /// <summary>
    /// Interaction logic for ComponentListRibbonTab.xaml
    /// </summary>
    public partial class ComponentListRibbonTab : RibbonTabItem
    {
        /// <summary>
        /// Creates a new <see cref="ComponentListRibbonTab"/>
        /// </summary>
        public ComponentListRibbonTab()
        {
            // Builds the tab content defined in the XAML.
            InitializeComponent();
        }
    }
}
