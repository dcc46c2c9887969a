/*
 * Code-behind for the rotation input window, which derives from MouseFollowWindowBase and only
 * loads its XAML content.
 */
using SIMULTAN.UI.Controls.MouseFollowWindow;
using System.Windows;
using System.Windows.Controls;

namespace SitePlanner.Viewport.DimensionInputWindow
{
    /// <summary>
    /// Interaction logic for RotateInputWindow.xaml
    /// </summary>
    public partial class RotateInputWindow : MouseFollowWindowBase
    {
        public RotateInputWindow()
        {
            InitializeComponent();
        }
    }
}
