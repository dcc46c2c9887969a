using System.IO;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SIMULTAN.UI.Utils
{
    /// <summary>
    /// The size of a file icon
    /// </summary>
    public enum IconSize
    {
        /// <summary>
        /// 16 x 16 pixels
        /// </summary>
        SMALL,
        /// <summary>
        /// 32 x 32 pixels
        /// </summary>
        LARGE,
    }

    /// <summary>
    /// Reads the icons the system shows for files
    /// </summary>
    public static class IconUtils
    {
        /// <summary>
        /// Returns the icon the system shows for a file
        /// </summary>
        /// <param name="path">The path of the file</param>
        /// <param name="size">The size of the icon</param>
        /// <returns>The icon, or null when the file does not exist or has no icon</returns>
        public static ImageSource GetIcon(string path, IconSize size)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;

            using (var icon = System.Drawing.Icon.ExtractAssociatedIcon(path))
            {
                if (icon == null)
                    return null;

                int pixels = size == IconSize.SMALL ? 16 : 32;
                var source = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(pixels, pixels));
                source.Freeze();
                return source;
            }
        }
    }
}
