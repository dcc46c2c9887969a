using System.Windows.Controls;
using System.Windows.Media;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// Shows an image drawn in XAML (a <see cref="DrawingImage"/> from a resource dictionary) or any other image source,
    /// scaled uniformly
    /// </summary>
    public class XamlImage : Image
    {
        /// <summary>
        /// Creates a new <see cref="XamlImage"/>
        /// </summary>
        public XamlImage()
        {
            this.Stretch = Stretch.Uniform;
        }
    }
}
