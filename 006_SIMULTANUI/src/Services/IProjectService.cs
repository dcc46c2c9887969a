using SIMULTAN.Data.Assets;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace SIMULTAN.UI.Services
{
    /// <summary>
    /// Works with the files of the open project
    /// </summary>
    public interface IProjectService
    {
        /// <summary>
        /// Asks the user for a resource file of the project
        /// </summary>
        /// <param name="title">The title of the dialog</param>
        /// <param name="filter">The file type filter</param>
        /// <param name="owner">The window the dialog belongs to, or null</param>
        /// <returns>The chosen resource, or null when the user cancelled</returns>
        ResourceFileEntry OpenFile(string title, string filter, Window owner = null);

        /// <summary>
        /// Asks the user for several resource files of the project
        /// </summary>
        /// <param name="title">The title of the dialog</param>
        /// <param name="filter">The file type filter</param>
        /// <param name="owner">The window the dialog belongs to, or null</param>
        /// <returns>The chosen resources, or null when the user cancelled</returns>
        List<ResourceFileEntry> OpenFiles(string title, string filter, Window owner = null);

        /// <summary>
        /// Saves the project
        /// </summary>
        /// <returns>True when the project was saved</returns>
        bool Save();

        /// <summary>
        /// Asks the user for a file in the project to save to
        /// </summary>
        /// <param name="title">The title of the dialog</param>
        /// <param name="filter">The file type filter</param>
        /// <param name="appendExtension">An extension added to the chosen name when it has none, or null</param>
        /// <param name="owner">The window the dialog belongs to, or null</param>
        /// <returns>The chosen file, or null when the user cancelled</returns>
        FileInfo SaveFile(string title, string filter, string appendExtension = null, Window owner = null);
    }
}
