/*
 * Code-behind for the background task overlay control; its constructor only loads the control's
 * XAML-defined content.
 */
using SIMULTAN.UI;
using System.Windows.Controls;

namespace GeometryViewer.View.BackgroundTaskOverlay
{
    /// <summary>
    /// Interaction logic for BackgroundTaskOverlay.xaml
    /// </summary>
    public partial class BackgroundTaskOverlay : UserControl
    {
        public BackgroundTaskOverlay()
        {
            InitializeComponent();
        }
    }
}
