using System.Collections.ObjectModel;
using System.IO;
using System.Windows;

using SIMULTAN.Data.Geometry;
using SIMULTAN.UI.UndoRedo;

namespace SIMULTAN.Plugins
{
    /// <summary>
    /// A plugin to import 3D geometry
    /// </summary>
    public interface ISimGeometryImporter
    {
        /// <summary>
        /// The text of the geometry import filter in the file open dialog
        /// </summary>
        string FileDialogFilterText { get; }

        /// <summary>
        /// The extension of the geometry import filter in the file open dialog
        /// </summary>
        string[] FileDialogFilterExtensions { get; }

        /// <summary>
        /// Imports a geometry file
        /// </summary>
        /// <param name="file">The file to import</param>
        /// <param name="data">Import configuration</param>
        void Import(FileInfo file, ISimGeometryImporterData data);
    }

    /// <summary>
    /// Import configuration
    /// </summary>
    public interface ISimGeometryImporterData
    {
        /// <summary>
        /// The destination for the imported models
        /// </summary>
        ObservableCollection<GeometryModel> Models { get; }

        /// <summary>
        /// The main window of the application
        /// </summary>
        Window MainWindow { get; }

        /// <summary>
        /// The current <see cref="UndoRedoManager"/>
        /// </summary>
        UndoRedoManager UndoManager { get; }
    }
}
