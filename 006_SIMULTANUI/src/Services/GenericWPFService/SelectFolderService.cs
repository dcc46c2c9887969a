using System.IO;
using System.Windows.Forms;

namespace SIMULTAN.UI.Services.GenericWPFService
{
    /// <summary>
    /// Lets the user choose a folder with the folder dialog of the system
    /// </summary>
    public class SelectFolderService : ISelectFolderService
    {
        /// <inheritdoc />
        public DirectoryInfo SelectFolder(string title, string initialDirectory = null)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.Description = title;
                dialog.ShowNewFolderButton = true;
                if (initialDirectory != null)
                    dialog.SelectedPath = initialDirectory;

                if (dialog.ShowDialog() == DialogResult.OK)
                    return new DirectoryInfo(dialog.SelectedPath);
                return null;
            }
        }
    }
}
