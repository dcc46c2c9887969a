using System.IO;

namespace SIMULTAN.UI.Services
{
    /// <summary>
    /// Lets the user choose a folder
    /// </summary>
    public interface ISelectFolderService
    {
        /// <summary>
        /// Asks the user for a folder
        /// </summary>
        /// <param name="title">The description shown in the dialog</param>
        /// <param name="initialDirectory">The folder the dialog starts in, or null</param>
        /// <returns>The chosen folder, or null when the user cancelled</returns>
        DirectoryInfo SelectFolder(string title, string initialDirectory = null);
    }
}
