using System.IO;

namespace SIMULTAN.UI.Services
{
    /// <summary>
    /// Lets the user choose a file to save to
    /// </summary>
    public interface ISaveFileService
    {
        /// <summary>
        /// Asks the user for a file to save to
        /// </summary>
        /// <param name="title">The title of the dialog</param>
        /// <param name="filter">The file type filter (for example "Text files (*.txt)|*.txt")</param>
        /// <param name="fileName">The file name suggested to the user, or null</param>
        /// <returns>The chosen file, or null when the user cancelled</returns>
        FileInfo SaveFile(string title, string filter, string fileName = null);
    }
}
