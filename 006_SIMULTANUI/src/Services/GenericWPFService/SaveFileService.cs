using Microsoft.Win32;
using System.IO;

namespace SIMULTAN.UI.Services.GenericWPFService
{
    /// <summary>
    /// Lets the user choose a file to save to with the save file dialog of the system. The dialog asks before an existing file is replaced
    /// </summary>
    public class SaveFileService : ISaveFileService
    {
        /// <inheritdoc />
        public FileInfo SaveFile(string title, string filter, string fileName = null)
        {
            var dialog = new SaveFileDialog
            {
                Title = title,
                Filter = filter,
                FileName = fileName ?? string.Empty,
                OverwritePrompt = true,
                AddExtension = true,
            };

            if (dialog.ShowDialog() == true)
                return new FileInfo(dialog.FileName);
            return null;
        }
    }
}
