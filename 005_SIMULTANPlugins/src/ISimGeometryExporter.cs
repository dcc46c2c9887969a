using System.Collections.ObjectModel;
using System.IO;
using System.Windows;

using SIMULTAN.Data.Geometry;
using SIMULTAN.UI.UndoRedo;

namespace SIMULTAN.Plugins
{
    /// <summary>
    /// A plugin to export 3D geometry
    /// </summary>
    public interface ISimGeometryExporter
    {
        /// <summary>
        /// The text of the geometry export filter in the file open dialog
        /// </summary>
        string FileDialogFilterText { get; }

        /// <summary>
        /// The extension of the geometry export filter in the file open dialog
        /// </summary>
        string FileDialogFilterExtensions { get; }

        /// <summary>
        /// Export a geometry file
        /// </summary>
        /// <param name="file">The file to export to</param>
        /// <param name="data">Export configuration</param>
        void Export(FileInfo file, ISimGeometryExporterData data);
    }

    /// <summary>
    /// Export configuration
    /// </summary>
    public interface ISimGeometryExporterData
    {
        /// <summary>
        /// The models to export
        /// </summary>
        ObservableCollection<GeometryModel> Models { get; }

        /// <summary>
        /// The main window of the application
        /// </summary>
        Window MainWindow { get; }
    }
}
