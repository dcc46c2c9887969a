using SIMULTAN;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Projects;
using SIMULTAN.Utils.UndoRedo;
using System.Collections.Generic;

namespace GeometryViewer.View.PropertyEditor.PropertyVM
{
    /// <summary>
    /// Adds a proxy cube to the geometry
    /// </summary>
    public class AddCubeProxyUndoItem : IUndoItem
    {
        private Vertex vertex;
        private ProjectData projectData;

        /// <summary>
        /// Set on each Redo and read by Undo, so Undo only removes the proxy made by the latest
        /// Redo; before the first Redo it is null.
        /// </summary>
        private ProxyGeometry proxy;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="data">The project data</param>
        /// <param name="geometry">The vertex to which this proxy will be attached</param>
        public AddCubeProxyUndoItem(ProjectData data, Vertex geometry)
        {
            this.vertex = geometry;
            this.projectData = data;
        }

        /// <summary>
        /// Always returns UndoExecutionResult.Handled (unused)
        /// </summary>
        /// <returns>Always returns UndoExecutionResult.Handled</returns>
        public UndoExecutionResult Execute()
        {
            // Nothing happens here, so the cube exists only once Redo has run.
            return UndoExecutionResult.Handled;
        }
        /// <summary>
        /// Performs the redo operation of this item, adding a proxy cube to the geometry of <see cref="vertex"/>
        /// </summary>
        public void Redo()
        {
            // Each Redo builds a new cube with edge length 1 in each axis, named from the vertex
            // name, on the vertex's layer; a repeated Redo does not reuse the old proxy.
            this.proxy = ProxyShapeGenerator.GenerateCube(vertex.Layer, string.Format(Lang.GEO_VERTEX_CUBENAME, vertex.Name), vertex, new SimPoint3D(1.0, 1.0, 1.0));
        }

        /// <summary>
        /// Performs the undo operation of this item, removing the generated proxy again
        /// </summary>
        public void Undo()
        {
            this.vertex.ModelGeometry.ProxyGeometries.Remove(proxy);
            // Runs after the removal so the vertex is brought in line with its proxy list.
            this.vertex.MakeConsistent(true, true);
        }
    }
}
