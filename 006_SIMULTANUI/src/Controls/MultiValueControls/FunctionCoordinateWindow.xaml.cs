/*
 * Code-behind for a window derived from MouseFollowWindowBase; its constructor only loads the
 * XAML-defined content.
 */
using System.Windows;

namespace SIMULTAN.UI.Controls.MultiValueControls
{
    public partial class FunctionCoordinateWindow : MouseFollowWindow.MouseFollowWindowBase
    {
        public FunctionCoordinateWindow()
        {
            InitializeComponent();
        }
    }
}
