using Microsoft.Win32;
using System.IO;

namespace SIMULTAN.UI.Services.GenericWPFService
{
    /// <summary>
    /// Lets the user choose a file with the open file dialog of the system
    /// </summary>
    public class OpenFileService : IOpenFileService
    {
        /// <inheritdoc />
        public FileInfo OpenFile(string title, string filter)
        {
            var dialog = new OpenFileDialog
            {
                Title = title,
                Filter = filter,
                CheckFileExists = true,
                Multiselect = false,
            };

            if (dialog.ShowDialog() == true)
                return new FileInfo(dialog.FileName);
            return null;
        }
    }
}
