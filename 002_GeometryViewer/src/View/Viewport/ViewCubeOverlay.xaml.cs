using SharpDX;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using Point = System.Windows.Point;

namespace GeometryViewer.View.Viewport
{
    /// <summary>
    /// Defines the overlay for the cube view
    /// </summary>
    public partial class ViewCubeOverlay : UserControl
    {

        /// <summary>
        /// Partial class: InitializeComponent is supplied by the compiled XAML of the same class.
        /// </summary>
        public ViewCubeOverlay()
        {
            // Loads the XAML layout; named elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
