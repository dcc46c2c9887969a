using SIMULTAN.UI.Utils;
using System.Windows.Media;

namespace ComponentBuilder.ViewNEW.ProjectExplorer
{
    /// <summary>
    /// Provides standard file icons
    /// </summary>
    public static class FileIconProvider
    {
        /// <summary>
        /// Gets the icon for any given file.
        /// </summary>
        /// <param name="path">The file path.</param>
        /// <param name="extension">The file extension.</param>
        /// <param name="size">The size of the icon.</param>
        /// <returns>The icon for the file</returns>
        public static ImageSource GetFileIcon(string path, string extension, IconSize size)
        {
            // The extension is ignored; the icon is looked up from the path alone.
            return IconUtils.GetIcon(path, size);
        }
    }
}
