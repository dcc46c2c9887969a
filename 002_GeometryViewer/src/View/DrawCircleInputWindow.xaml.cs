using SIMULTAN.UI.Controls.MouseFollowWindow;
using System.Windows;
using System.Windows.Controls;
using static SIMULTAN.Lang;

namespace GeometryViewer.View
{
    /// <summary>
    /// Interaction logic for DrawCircleInputWindow.xaml
    /// </summary>
    public partial class DrawCircleInputWindow : MouseFollowWindowBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DrawCircleInputWindow"/> class.
        /// </summary>
        public DrawCircleInputWindow()
        {
            // Builds the window from its XAML; all behavior comes from MouseFollowWindowBase.
            InitializeComponent();
        }
    }
}
