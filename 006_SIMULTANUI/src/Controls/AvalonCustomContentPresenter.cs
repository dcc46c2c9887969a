/*
 * Reassigns a presenter's content when the presenter loads and its content is a FrameworkElement
 * that has not loaded yet: setting Content to null and back makes the element be presented again.
 */
using System.Windows;
using System.Windows.Controls;

namespace SIMULTAN.UI.Controls
{
    public class AvalonCustomContentPresenter : ContentPresenter
    {
        public AvalonCustomContentPresenter()
        {
            this.Loaded += AvalonCustomContentPresenter_Loaded;
        }

        private void AvalonCustomContentPresenter_Loaded(object sender, RoutedEventArgs e)
        {
            if (Content is FrameworkElement fe && !fe.IsLoaded)
            {
                Content = null;
                Content = fe;
            }
        }
    }
}
