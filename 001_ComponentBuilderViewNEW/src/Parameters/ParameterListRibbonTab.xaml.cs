using Fluent;

namespace ComponentBuilder.ViewNEW.Parameters
{
    /// <summary>
    /// Interaction logic for ParameterListRibbonTab.xaml
    /// </summary>
    public partial class ParameterListRibbonTab : RibbonTabItem
    {
        /// <summary>
        /// Create a new instance of the <see cref="ParameterListRibbonTab"/> class
        /// </summary>
        public ParameterListRibbonTab()
        {
            // This loads the tab's XAML, which declares no content of its own.
            InitializeComponent();
        }
    }
}
