using System.IO;

namespace SIMULTAN.UI.Services
{
    /// <summary>
    /// Lets the user choose an existing file
    /// </summary>
    public interface IOpenFileService
    {
        /// <summary>
        /// Asks the user for a file to open
        /// </summary>
        /// <param name="title">The title of the dialog</param>
        /// <param name="filter">The file type filter (for example "Text files (*.txt)|*.txt")</param>
        /// <returns>The chosen file, or null when the user cancelled</returns>
        FileInfo OpenFile(string title, string filter);
    }
}
