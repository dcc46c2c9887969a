using SIMULTAN.UI.Controls.MouseFollowWindow;
using System.Windows;

namespace GeometryViewer.View
{
    /// <summary>
    /// Interaction logic for PositionInputWindow.xaml
    /// </summary>
    public partial class PositionInputWindow : MouseFollowWindowBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PositionInputWindow"/> class.
        /// </summary>
        public PositionInputWindow()
        {
            // Builds the window from its XAML; the base class supplies the follow behavior.
            InitializeComponent();
        }
    }
}
