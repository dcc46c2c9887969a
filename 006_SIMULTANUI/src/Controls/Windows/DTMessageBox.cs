/*
 * Builds a modal message box in code with the same parameters as the standard MessageBox. The
 * private constructor lays out a grid with an optional system icon, wrapped text and a
 * right-aligned row of buttons chosen by the button set. Each button's click handler stores its
 * result in a field, sets WindowDialogResult (True for OK or Yes, False otherwise) and closes the
 * window. Show creates the box, attaches the owner only when it is loaded, waits in ShowDialog and
 * returns the stored result.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace SIMULTAN.UI.Controls.Windows
{
    /// <summary>
    /// A message box in the look of the application
    /// </summary>
    public class DTMessageBox : DTBaseDialog
    {
        /// <summary>
        /// Starts as the default result, so closing the box without a button (for example from the
        /// title bar) returns it; only a button click overwrites it.
        /// </summary>
        private MessageBoxResult result;

        private DTMessageBox(string text, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            this.result = defaultResult;
            this.Title = caption;
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.ResizeMode = ResizeMode.NoResize;
            // SizeToContent lets the window grow with its content, so this cap makes long text
            // wrap in the TextBlock instead of widening the window beyond 800.
            this.MaxWidth = 800;

            var grid = new Grid { Margin = new Thickness(10) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Row 0 holds the icon and the text and takes any extra height; row 1 (auto height)
            // holds the buttons.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Null for MessageBoxImage.None or any value the switch does not match; column 0 then
            // stays empty and, being Auto, has no width.
            var iconImage = IconImage(icon);
            if (iconImage != null)
            {
                var image = new System.Windows.Controls.Image
                {
                    Source = iconImage,
                    Width = 32,
                    Height = 32,
                    Margin = new Thickness(0, 0, 10, 0),
                    VerticalAlignment = VerticalAlignment.Top,
                };
                grid.Children.Add(image);
            }

            var textBlock = new TextBlock
            {
                Text = text,
                TextWrapping = TextWrapping.Wrap,
                VerticalAlignment = VerticalAlignment.Center,
            };
            // Column 1 is the star column, so the text fills the width left beside the icon.
            Grid.SetColumn(textBlock, 1);
            grid.Children.Add(textBlock);

            var buttonPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(0, 10, 0, 0),
            };
            Grid.SetRow(buttonPanel, 1);
            // Spanning both columns lets the right-aligned buttons reach the right edge and also
            // sit below the icon.
            Grid.SetColumnSpan(buttonPanel, 2);
            grid.Children.Add(buttonPanel);

            // Buttons appear left to right in the order they are added; a button value matched by
            // no case adds no button at all.
            switch (button)
            {
                case MessageBoxButton.OK:
                    AddButton(buttonPanel, "OK", MessageBoxResult.OK, defaultResult);
                    break;
                case MessageBoxButton.OKCancel:
                    AddButton(buttonPanel, "OK", MessageBoxResult.OK, defaultResult);
                    AddButton(buttonPanel, "Cancel", MessageBoxResult.Cancel, defaultResult);
                    break;
                case MessageBoxButton.YesNo:
                    AddButton(buttonPanel, "Yes", MessageBoxResult.Yes, defaultResult);
                    AddButton(buttonPanel, "No", MessageBoxResult.No, defaultResult);
                    break;
                case MessageBoxButton.YesNoCancel:
                    AddButton(buttonPanel, "Yes", MessageBoxResult.Yes, defaultResult);
                    AddButton(buttonPanel, "No", MessageBoxResult.No, defaultResult);
                    AddButton(buttonPanel, "Cancel", MessageBoxResult.Cancel, defaultResult);
                    break;
            }

            this.Content = grid;
        }

        private void AddButton(Panel panel, string text, MessageBoxResult buttonResult, MessageBoxResult defaultResult)
        {
            // A button answers Enter only when its result equals defaultResult; for example, YesNo
            // with default No makes No the Enter button. Only a Cancel button answers Escape, so
            // YesNo has no Escape button.
            var button = new Button
            {
                Content = text,
                MinWidth = 75,
                Margin = new Thickness(5, 0, 0, 0),
                IsDefault = buttonResult == defaultResult,
                IsCancel = buttonResult == MessageBoxResult.Cancel,
            };
            button.Click += (s, e) =>
            {
                this.result = buttonResult;
                // Carries the result over to the bool result of DTBaseDialog, so callers of
                // ShowWindowDialog get True for OK or Yes and False for No or Cancel.
                this.WindowDialogResult = buttonResult == MessageBoxResult.OK || buttonResult == MessageBoxResult.Yes;
                this.Close();
            };
            panel.Children.Add(button);
        }

        private static BitmapSource IconImage(MessageBoxImage icon)
        {
            Icon systemIcon = null;
            switch (icon)
            {
                case MessageBoxImage.Information:
                    systemIcon = SystemIcons.Information;
                    break;
                case MessageBoxImage.Warning:
                    systemIcon = SystemIcons.Warning;
                    break;
                case MessageBoxImage.Error:
                    systemIcon = SystemIcons.Error;
                    break;
                case MessageBoxImage.Question:
                    systemIcon = SystemIcons.Question;
                    break;
            }

            if (systemIcon == null)
                return null;
            // Turns the handle of the system icon into a WPF bitmap; Int32Rect.Empty takes the
            // whole icon.
            return Imaging.CreateBitmapSourceFromHIcon(systemIcon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        /// <summary>
        /// Shows a message and waits until the user closes it
        /// </summary>
        /// <param name="owner">The window the message belongs to. When null, the message is centered on the screen</param>
        /// <param name="text">The message</param>
        /// <param name="caption">The caption</param>
        /// <param name="button">The buttons</param>
        /// <param name="icon">The icon</param>
        /// <param name="defaultResult">The button that is pressed with Enter, and the result when the message is closed otherwise</param>
        /// <param name="topmost">True to show the message above all other windows (for example when the application has no window yet)</param>
        /// <returns>The pressed button, or the default result</returns>
        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage icon,
            MessageBoxResult defaultResult, bool topmost)
        {
            var messageBox = new DTMessageBox(text, caption, button, icon, defaultResult)
            {
                Topmost = topmost,
            };

            // An owner that is not yet loaded is not set, so the box is centered on the screen;
            // otherwise it is centered on the owner through the CenterOwner start location of
            // DTBaseDialog.
            if (owner != null && owner.IsLoaded)
                messageBox.Owner = owner;
            else
                messageBox.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // Blocks until the box closes; result then holds what a button set, or still
            // defaultResult.
            messageBox.ShowDialog();
            return messageBox.result;
        }
    }
}
