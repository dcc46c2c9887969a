/*
 * Code-behind whose constructor only loads the window's XAML layout; all other behaviour comes
 * from MouseFollowWindowBase.
 */
using System.Windows;
using System.Windows.Controls;

namespace GeometryViewer.View
{
    /// <summary>
    /// Interaction logic for ScaleInputWindow.xaml
    /// </summary>
    public partial class ScaleInputWindow : SIMULTAN.UI.Controls.MouseFollowWindow.MouseFollowWindowBase
    {
        public ScaleInputWindow()
        {
            InitializeComponent();
        }
    }
}
