/*
 * Carries the viewer's geometry model collection, its main window and its undo/redo manager to
 * geometry importer plugins; the constructor stores all three, and they cannot be replaced from
 * outside afterwards.
 */
using SIMULTAN.Data.Geometry;
using SIMULTAN.Plugins;
using SIMULTAN.UI.UndoRedo;
using System.Collections.ObjectModel;
using System.Windows;

namespace GeometryViewer.Model
{
    public class ImporterPluginData : ISimGeometryImporterData
    {
        public ObservableCollection<GeometryModel> Models { get; private set; }
        public Window MainWindow { get; private set; }
        public UndoRedoManager UndoManager { get; private set; }

        public ImporterPluginData(ObservableCollection<GeometryModel> models, Window mainWindow, UndoRedoManager undoManager)
        {
            this.Models = models;
            this.MainWindow = mainWindow;
            this.UndoManager = undoManager;
        }
    }
}
