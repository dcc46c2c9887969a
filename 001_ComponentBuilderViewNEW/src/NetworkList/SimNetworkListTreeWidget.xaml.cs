using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ComponentBuilder.ViewNEW.NetworkList
{
    /// <summary>
    /// Interaction logic for SimNetworkListTreeWidget.xaml
    /// </summary>
    public partial class SimNetworkListTreeWidget : SIMULTAN.UI.Controls.FastTreeView.FastTreeView
    {
        /// <summary>
        /// Creates a new widget
        /// </summary>
        public SimNetworkListTreeWidget()
        {
            // Only loads the XAML part; the tree behaviour comes from the FastTreeView base class.
            InitializeComponent();
        }
    }
}
