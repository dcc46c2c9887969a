using System.Windows;

namespace SIMULTAN.UI.Controls.Windows
{
    /// <summary>
    /// Base class of the windows of the application. Takes its look from the style with the key
    /// <c>{x:Type DTWindow}</c> of the theme (Stylesheets/DarkTheme.xaml), also for derived window classes
    /// </summary>
    public class DTWindow : Window
    {
        /// <summary>
        /// Creates a new window
        /// </summary>
        public DTWindow()
        {
            this.SetResourceReference(StyleProperty, typeof(DTWindow));
        }
    }
}
