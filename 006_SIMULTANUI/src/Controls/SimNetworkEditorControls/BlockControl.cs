using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace SIMULTAN.UI.Controls.SimNetworkEditorControls
{
    /// <summary>
    /// Shows a block of the network editor: a box of the block's Width and Height with its Name, placed on the
    /// <see cref="ZoomCanvas"/> at the block's Position (properties of the data context)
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

            var name = new TextBlock { Margin = new Thickness(4), TextTrimming = TextTrimming.CharacterEllipsis };
            name.SetBinding(TextBlock.TextProperty, new Binding("Name"));
            this.Content = new Border
            {
                Child = name,
                Background = SystemColors.ControlBrush,
                BorderBrush = SystemColors.ActiveBorderBrush,
                BorderThickness = new Thickness(1),
            };
            this.Loaded += BlockControl_Loaded;
        }

        /// <summary>
        /// Places the item container (the child of the canvas) at the block's position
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
