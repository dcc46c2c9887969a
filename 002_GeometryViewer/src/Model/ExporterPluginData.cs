/*
 * Bundles the viewer's geometry model collection and its main window into the object handed to
 * geometry exporter plugins; both references are set once in the constructor.
 */
using SIMULTAN.Data.Geometry;
using SIMULTAN.Plugins;
using System.Collections.ObjectModel;
using System.Windows;

namespace GeometryViewer.Model
{
    public class ExporterPluginData : ISimGeometryExporterData
    {
        public ObservableCollection<GeometryModel> Models { get; private set; }
        public Window MainWindow { get; private set; }

        public ExporterPluginData(ObservableCollection<GeometryModel> models, Window mainWindow)
        {
            this.MainWindow = mainWindow;
            this.Models = models;
        }
    }
}
