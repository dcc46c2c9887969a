using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// A combination of a Button and a Menu (ContextMenu, ItemsControl, ...).
    /// Comes with a prepared ControlTemplate, making the view aspect easier to set up.
    /// </summary>
    public class MenuSplitButton : Button
    {
        /// <summary>
        /// DependencyProperty for the Menu-IsOpen swititch
        /// </summary>
        public static readonly DependencyProperty IsMenuOpenProperty =
            DependencyProperty.Register(nameof(IsMenuOpen), typeof(bool), typeof(MenuSplitButton), new PropertyMetadata(false, IsMenuOpen_Changed));

        /// <summary>
        /// Gets or sets the Menu state (which is also the Visibility-state for the Menu)
        /// </summary>
        public bool IsMenuOpen
        {
            get { return (bool)GetValue(IsMenuOpenProperty); }
            set { SetValue(IsMenuOpenProperty, value); }
        }

        /// <summary>
        /// Opening also hooks Closed, so closing the menu in any other way resets IsMenuOpen to
        /// false. Without a ContextMenu the flag changes but nothing happens.
        /// </summary>
        private static void IsMenuOpen_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MenuSplitButton msb = d as MenuSplitButton;
            if (msb != null)
            {
                if (msb.ContextMenu != null)
                {
                    if ((bool)e.NewValue)
                    {
                        msb.ContextMenu.PlacementTarget = msb;
                        msb.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                        msb.ContextMenu.IsOpen = true;
                        msb.ContextMenu.Closed += msb.ContextMenu_Closed;
                    }
                    else
                    {
                        msb.ContextMenu.IsOpen = false;
                    }
                }
            }
        }

        /// <summary>
        /// The handler detaches itself, so each opening adds exactly one handler. Setting
        /// IsMenuOpen to false re-enters IsMenuOpen_Changed, which sets IsOpen to false on the menu
        /// that has already closed.
        /// </summary>
        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            (sender as ContextMenu).Closed -= ContextMenu_Closed;
            IsMenuOpen = false;
        }


        /// <summary>
        /// DependencyProperty for the Main-Command of the Button
        /// </summary>
        public static readonly DependencyProperty MainCommandProperty =
            DependencyProperty.Register(nameof(MainCommand), typeof(ICommand), typeof(Button), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the ICommand which is executed on the Button click
        /// </summary>
        public ICommand MainCommand
        {
            get { return (ICommand)GetValue(MainCommandProperty); }
            set { SetValue(MainCommandProperty, value); }
        }
    }
}
