using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;

namespace SIMULTAN.UI.Controls.MouseFollowWindow
{
    /// <summary>
    /// A small borderless window beside the mouse cursor that shows the values typed during an operation in a viewport.
    /// It runs on a thread of its own, so it follows the mouse while the viewport's thread is busy; it never takes the
    /// focus, the viewport hands it the keys. Without content of its own it shows the header, the values
    /// (Dimensions.Items or Parameters.Items) and the text of its data context
    /// </summary>
    public class MouseFollowWindowBase : Window
    {
        #region Nested types

        /// <summary>
        /// Converts a <see cref="Color"/> into a brush
        /// </summary>
        private class ColorToBrushConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value is Color color ? new SolidColorBrush(color) : null;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        /// <summary>
        /// The distance between the mouse cursor and the window
        /// </summary>
        private const double CursorOffset = 16.0;

        /// <summary>
        /// Initializes the window
        /// </summary>
        public MouseFollowWindowBase()
        {
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.ShowInTaskbar = false;
            this.ShowActivated = false;
            this.Focusable = false;
            this.Topmost = true;
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            this.Content = CreateDefaultContent();
        }

        private static UIElement CreateDefaultContent()
        {
            var panel = new StackPanel { Margin = new Thickness(4) };

            var header = new TextBlock { FontWeight = FontWeights.Bold };
            header.SetBinding(TextBlock.TextProperty, new Binding("Header"));
            panel.Children.Add(header);

            foreach (var path in new[] { "Dimensions.Items", "Parameters.Items" })
            {
                var values = new ItemsControl();
                values.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(path));

                var border = new FrameworkElementFactory(typeof(Border));
                border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
                border.SetValue(Border.PaddingProperty, new Thickness(2, 0, 2, 0));
                border.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(BaseKeyDownInput.Visibility)));
                var text = new FrameworkElementFactory(typeof(TextBlock));
                text.SetBinding(TextBlock.TextProperty, new Binding(nameof(BaseKeyDownInput.Text)));
                text.SetBinding(TextBlock.ForegroundProperty, new Binding(nameof(BaseKeyDownInput.Foreground)) { Converter = new ColorToBrushConverter() });
                border.AppendChild(text);

                var template = new DataTemplate { VisualTree = border };
                var activeTrigger = new DataTrigger { Binding = new Binding(nameof(BaseKeyDownInput.IsActive)), Value = true };
                activeTrigger.Setters.Add(new Setter(Border.BorderBrushProperty, SystemColors.HighlightBrush));
                template.Triggers.Add(activeTrigger);
                values.ItemTemplate = template;
                panel.Children.Add(values);
            }

            var hint = new TextBlock { TextWrapping = TextWrapping.Wrap, MaxWidth = 300 };
            hint.SetBinding(TextBlock.TextProperty, new Binding("Text"));
            hint.SetBinding(UIElement.VisibilityProperty, new Binding("IsTextVisible") { Converter = new BooleanToVisibilityConverter() });
            panel.Children.Add(hint);

            return new Border
            {
                Child = panel,
                Background = SystemColors.InfoBrush,
                BorderBrush = SystemColors.ActiveBorderBrush,
                BorderThickness = new Thickness(1),
            };
        }

        #region Thread

        /// <summary>
        /// Opens a window of type <typeparamref name="T"/> beside the mouse on a thread of its own
        /// </summary>
        /// <typeparam name="T">The type of the window</typeparam>
        /// <param name="owner">The element (usually the viewport) during whose operation the window is shown</param>
        /// <param name="dataContext">The view model of the window</param>
        /// <param name="position">The mouse position on the screen, in device independent units</param>
        /// <returns>The handle through which the window is moved and closed</returns>
        public static MouseFollowWindowHandle<T> StartInNewThread<T>(FrameworkElement owner, object dataContext, Point position)
            where T : MouseFollowWindowBase, new()
        {
            var handle = new MouseFollowWindowHandle<T>();
            var thread = new Thread(() =>
            {
                var window = new T();
                window.DataContext = dataContext;
                window.Move(position, true);
                window.Closed += (s, e) => window.Dispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                window.Show();
                // Set after Show, so a handle closed in the meantime closes the shown window
                handle.Window = window;
                Dispatcher.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            return handle;
        }

        /// <summary>
        /// Moves the window beside a mouse position. May be called from any thread
        /// </summary>
        /// <param name="position">The mouse position on the screen, in device independent units</param>
        /// <param name="wait">True to wait until the window has moved, false to move it later on its own thread</param>
        public void Move(Point position, bool wait)
        {
            Action move = () =>
            {
                this.Left = position.X + CursorOffset;
                this.Top = position.Y + CursorOffset;
            };

            if (this.Dispatcher.CheckAccess())
                move();
            else if (wait)
                this.Dispatcher.Invoke(move);
            else
                this.Dispatcher.BeginInvoke(move);
        }

        /// <summary>
        /// Closes the window and ends its thread. May be called from any thread
        /// </summary>
        public void CloseWindow()
        {
            if (this.Dispatcher.CheckAccess())
                Close();
            else
                this.Dispatcher.BeginInvoke(new Action(Close));
        }

        #endregion
    }
}
