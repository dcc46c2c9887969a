/*
 * Button that opens its own ContextMenu on click and places it relative to itself by
 * MenuOrientation. The click handler is attached in OnApplyTemplate; each click opens the menu,
 * then sets its offsets from the button's and menu's current sizes.
 */
using System.Windows;
using System.Windows.Controls;

namespace SIMULTAN.UI.Controls
{
    public class MenuButton : Button
    {

        public static readonly DependencyProperty MenuOrientationProperty =
            DependencyProperty.Register("MenuOrientation", typeof(ContextMenuOrientation), typeof(MenuButton));
        public ContextMenuOrientation MenuOrientation
        {
            get { return (ContextMenuOrientation)GetValue(MenuOrientationProperty); }
            set { SetValue(MenuOrientationProperty, value); }
        }

        static MenuButton()
        {
           // Points the default style key at this type, so a style keyed to MenuButton is looked
           // up instead of the Button style.
           DefaultStyleKeyProperty.OverrideMetadata(typeof(MenuButton), 
                new FrameworkPropertyMetadata(typeof(MenuButton)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this.Click += MenuButton_Click;
        }

        private void MenuButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.ContextMenu != null)
            {
                this.ContextMenu.IsOpen = true;
                this.ContextMenu.PlacementTarget = this;
                this.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Relative;

                switch (this.MenuOrientation)
                {
                    case ContextMenuOrientation.Above:
                        // Aligns right edges: a button 100 wide with a menu 150 wide gives -50.
                        // Minus the menu's height puts its bottom at the button's top.
                        this.ContextMenu.HorizontalOffset = this.ActualWidth - this.ContextMenu.ActualWidth;                      
                        this.ContextMenu.VerticalOffset = -this.ContextMenu.ActualHeight;                        
                        break;
                    case ContextMenuOrientation.Below:
                        this.ContextMenu.HorizontalOffset = this.ActualWidth - this.ContextMenu.ActualWidth;
                        // Starts the menu at the button's bottom edge; other orientation values
                        // keep earlier offsets.
                        this.ContextMenu.VerticalOffset = this.ActualHeight;                        

                        break;
                }



            }
        }
    }
}
