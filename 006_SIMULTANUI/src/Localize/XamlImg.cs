using SIMULTAN.UI.Controls;
using System.Windows;
using System.Windows.Media;

namespace SIMULTAN.UI.Localize
{
    /// <summary>
    /// Gives icons drawn in XAML by their resource key
    /// </summary>
    public static class XamlImg
    {
        /// <summary>
        /// Returns an image showing the icon with the resource key (an <see cref="ImageSource"/> in the application's
        /// resources). When there is no such icon, the image is blank
        /// </summary>
        /// <param name="key">The resource key of the icon</param>
        /// <param name="size">The size of the image</param>
        /// <returns>The image</returns>
        public static XamlImage GetXamlIcon(string key, Size size)
        {
            return new XamlImage
            {
                Source = Application.Current?.TryFindResource(key) as ImageSource,
                Width = size.Width,
                Height = size.Height,
            };
        }
    }
}
