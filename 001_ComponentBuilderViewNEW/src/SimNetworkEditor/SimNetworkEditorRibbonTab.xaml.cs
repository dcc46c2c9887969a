/*
 * Hosts the network editor's ribbon tab and only builds its content from the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using SIMULTAN.UI.Controls;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    public partial class SimNetworkEditorRibbonTab : Fluent.RibbonTabItem
    {
        public SimNetworkEditorRibbonTab()
        {
            this.InitializeComponent();
        }
    }
}
