using SIMULTAN;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Projects;
using SIMULTAN.Utils.UndoRedo;
using System.Collections.Generic;
using System.IO;

namespace GeometryViewer.View.PropertyEditor.PropertyVM
{
    /// <summary>
    /// Adds a 3D model as proxy to a geometry
    /// </summary>
    public class AddProxyGeometryUndoItem : IUndoItem
    {
        private Vertex vertex;
        private ProjectData projectData;
        private FileInfo fileInfo;

        /// <summary>
        /// Holds the proxy from the latest Redo so Undo can remove that exact instance; null until
        /// Redo has run.
        /// </summary>
        private ProxyGeometry proxy;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="data">The project data</param>
        /// <param name="geometry">The geometry to which the model should be attached</param>
        /// <param name="fileInfo">The path of the 3D model</param>
        public AddProxyGeometryUndoItem(ProjectData data, Vertex geometry, FileInfo fileInfo)
        {
            this.vertex = geometry;
            this.projectData = data;
            this.fileInfo = fileInfo;
        }

        /// <summary>
        /// Always returns UndoExecutionResult.Handled (unused)
        /// </summary>
        /// <returns>Always returns UndoExecutionResult.Handled</returns>
        public UndoExecutionResult Execute()
        {
            // Does nothing; the model is loaded only when Redo runs.
            return UndoExecutionResult.Handled;
        }

        /// <summary>
        /// Performs the redo operation of this item, attaching a 3D model as proxy to the geometry
        /// </summary>
        public void Redo()
        {
            // Loads the single file again on each Redo, so the file must still be there at that
            // point, and each Redo gives a new proxy instance.
            this.proxy = ProxyShapeGenerator.LoadModelsCombined(vertex.Layer, Lang.GEO_IMPORT_OBJECT_FILE_PROXYNAME, vertex, new List<FileInfo>() { this.fileInfo }, projectData);
        }

        /// <summary>
        /// Performs the undo operation of this item, removing the 3D model again
        /// </summary>
        public void Undo()
        {
            this.vertex.ModelGeometry.ProxyGeometries.Remove(proxy);
            // Done after the removal, the same as in the cube undo item.
            this.vertex.MakeConsistent(true, true);
        }
    }
}
