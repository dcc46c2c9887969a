/*
 * Code-behind whose constructor only loads the window's XAML layout; all other behaviour comes
 * from MouseFollowWindowBase.
 */
using System.Windows;
using System.Windows.Controls;

namespace GeometryViewer.View
{
    /// <summary>
    /// Interaction logic for RotateInputWindow.xaml
    /// </summary>
    public partial class RotateInputWindow : SIMULTAN.UI.Controls.MouseFollowWindow.MouseFollowWindowBase
    {
        public RotateInputWindow()
        {
            InitializeComponent();
        }
    }
}
