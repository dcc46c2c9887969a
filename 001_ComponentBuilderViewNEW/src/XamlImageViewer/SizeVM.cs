using System.Windows;

namespace ComponentBuilder.ViewNEW.XamlImageViewer
{
    /// <summary>
    /// ViewModel for displaying a Size in a combobox
    /// </summary>
    public class SizeVM
    {
        /// <summary>
        /// Size
        /// </summary>
        public Size Size { get; set; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="size"></param>
        public SizeVM(Size size) { this.Size = size; }

        /// <summary>
        /// Converts the size to a string representation
        /// </summary>
        public override string ToString()
        {
            // A size of 0 by 0 stands for the unscaled original. Any other size shows as width x
            // height, for example "32x32".
            if (Size.Width == 0 && Size.Height == 0)
                return "Original";
            return Size.Width.ToString() + "x" + Size.Height.ToString();
        }
    }
}
