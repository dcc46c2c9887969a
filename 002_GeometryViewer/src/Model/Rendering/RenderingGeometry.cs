using HelixToolkit.SharpDX.Core;
using HelixToolkit.Wpf.SharpDX;
using HelixToolkit.Wpf.SharpDX.Extensions;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.Users;
using SIMULTAN.Exceptions;
using SIMULTAN.UI;

namespace GeometryViewer.Model.Rendering
{
    /// <summary>
    /// All 3d visual elements that make up a geometry model
    /// </summary>
    public class RenderingGeometry
    {
        #region Properties

        /// <summary>
        /// The geometry model containing this geometry object
        /// </summary>
        public GeometryModel Model { get; }

        /// <summary>
        /// The point geometry of this geometry object
        /// </summary>
        public PointGeometryModel3D PointGeometry { get; private set; }
        /// <summary>
        /// The line geometry of this geometry object
        /// </summary>
        public LineGeometryModel3D LineGeometry { get; }
        /// <summary>
        /// The mesh geometry of this geometry object
        /// </summary>
        public MeshGeometryModel3D MeshGeometry { get; }
        /// <summary>
        /// The mesh geometry used to detect mouse interactions in volume mode
        /// </summary>
        public MeshGeometryModel3D ProxyGeometry { get; }
        #endregion

        /// <summary>
        /// Creates a new RenderingGeometry object
        /// </summary>
        /// <param name="model">The geometry model containing this geometry object</param>
        /// <param name="pointGeometry">The point geometry of this geometry object</param>
        /// <param name="lineGeometry">The line geometry of this geometry object</param>
        /// <param name="meshGeometry">The mesh geometry of this geometry object</param>
        /// <param name="proxyGeometry">The proxy mesh geometry of this geometry object</param>
        public RenderingGeometry(GeometryModel model, PointGeometryModel3D pointGeometry, LineGeometryModel3D lineGeometry, MeshGeometryModel3D meshGeometry, MeshGeometryModel3D proxyGeometry)
        {
            // The constructor stores all five references as given without checking them for null,
            // so callers must supply each display object they expect to use.
            this.Model = model;
            // PointGeometry is the only property with a private setter; the other display objects
            // are fixed once constructed.
            this.PointGeometry = pointGeometry;
            this.LineGeometry = lineGeometry;
            this.MeshGeometry = meshGeometry;
            // The proxy mesh is a separate object from MeshGeometry so that mouse hit-testing in
            // volume mode can use its own geometry, independent of what is drawn as surfaces.
            this.ProxyGeometry = proxyGeometry;
        }
    }
}
