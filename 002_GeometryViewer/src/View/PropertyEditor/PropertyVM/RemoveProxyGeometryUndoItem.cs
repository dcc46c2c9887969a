using SIMULTAN;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Projects;
using SIMULTAN.Utils.UndoRedo;
using System.Collections.Generic;
using System.Linq;

namespace GeometryViewer.View.PropertyEditor.PropertyVM
{
    /// <summary>
    /// Removes a proxy from a geometry
    /// </summary>
    public class RemoveProxyGeometryUndoItem : IUndoItem
    {
        private ProxyGeometry proxy;
        private Vertex vertex;

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="vertex">The geometry from which the proxy should be removed</param>
        /// <param name="proxy">The proxy to remove</param>
        public RemoveProxyGeometryUndoItem(Vertex vertex, ProxyGeometry proxy)
        {
            this.vertex = vertex;
            this.proxy = proxy;
        }

        /// <summary>
        /// Always returns UndoExecutionResult.Handled (unused)
        /// </summary>
        /// <returns>Always returns UndoExecutionResult.Handled</returns>
        public UndoExecutionResult Execute()
        {
            return UndoExecutionResult.Handled;
        }

        /// <summary>
        /// Performs the redo operation of this item, removing the proxy from the geometry
        /// </summary>
        public void Redo()
        {
            // Goes through the proxy's own Vertex rather than the stored vertex, while Undo adds
            // it back through the stored vertex.
            this.proxy.Vertex.ModelGeometry.ProxyGeometries.Remove(this.proxy);
            this.proxy.Vertex.MakeConsistent(true, true);
        }

        /// <summary>
        /// Performs the undo operation of this item, restoring the proxy
        /// </summary>
        public void Undo()
        {
            // Adds back the same proxy instance that was removed; unlike the other undo steps, no
            // MakeConsistent call follows.
            this.vertex.ModelGeometry.ProxyGeometries.Add(proxy);
        }
    }
}
