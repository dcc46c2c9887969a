using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace SIMULTAN.UI.Controls.SimNetworkEditorControls
{
    /// <summary>
    /// Places an element of the network editor (a block, subnetwork, port or control point): sized to the element's
    /// Width and Height and placed on the nearest canvas (the <see cref="ZoomCanvas"/>, or the canvas of a block's ports)
    /// at the element's Position (properties of the data context). Its content draws the element
    /// </summary>
    public class BlockControl : ContentControl
    {
        /// <summary>
        /// Creates a new <see cref="BlockControl"/>
        /// </summary>
        public BlockControl()
        {
            SetBinding(WidthProperty, new Binding("Width"));
            SetBinding(HeightProperty, new Binding("Height"));

            this.Loaded += BlockControl_Loaded;
        }

        /// <summary>
        /// Places the item container (the child of the canvas) at the element's position
        /// </summary>
        private void BlockControl_Loaded(object sender, RoutedEventArgs e)
        {
            DependencyObject container = this;
            while (container != null && !(VisualTreeHelper.GetParent(container) is Canvas))
                container = VisualTreeHelper.GetParent(container);

            if (container is UIElement element)
            {
                BindingOperations.SetBinding(element, Canvas.LeftProperty, new Binding("Position.X") { Source = this.DataContext });
                BindingOperations.SetBinding(element, Canvas.TopProperty, new Binding("Position.Y") { Source = this.DataContext });
            }
        }
    }
}
