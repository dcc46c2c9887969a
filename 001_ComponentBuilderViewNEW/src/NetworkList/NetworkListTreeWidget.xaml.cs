/*
 * Code-behind for the network list tree, a FastTreeView whose content comes from its XAML. The
 * constructor only loads that markup.
 */
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.NetworkList
{
    /// <summary>
    /// Interaction logic for NetworkListTreeWidget.xaml
    /// </summary>
    public partial class NetworkListTreeWidget : SIMULTAN.UI.Controls.FastTreeView.FastTreeView
    {
        public NetworkListTreeWidget()
        {
            InitializeComponent();
        }
    }
}
