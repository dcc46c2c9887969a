using HelixToolkit.SharpDX.Core;
using HelixToolkit.Wpf.SharpDX;
using SharpDX;
using SIMULTAN.Data.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace GeometryViewer.Algorithms.Converter
{
    /// <summary>
    /// Converts the offset surfaces of a geometry model into the 3D models shown in the viewport
    /// </summary>
    public static class OffsetModelToMeshConverter
    {
        /// <summary>
        /// The color of offset surfaces
        /// </summary>
        private static readonly Color4 OffsetColor = new Color4(0.6f, 0.8f, 1.0f, 0.5f);
        /// <summary>
        /// The color of the outlines of offset surfaces
        /// </summary>
        private static readonly Color4 OffsetLineColor = new Color4(0.3f, 0.5f, 0.8f, 1.0f);

        /// <summary>
        /// Creates a mesh model showing all offset surfaces of the offset model
        /// </summary>
        /// <param name="model">The offset model</param>
        /// <param name="cache">The cache of offset face triangulations</param>
        /// <returns>The mesh model</returns>
        public static MeshGeometryModel3D ModelToMesh(OffsetModel model, GeometryConversionCache<OffsetFace> cache)
        {
            var mesh = new MeshGeometryModel3D() { IsTransparent = true, Tag = model };
            UpdateGeometry(model, mesh, cache, null);
            return mesh;
        }

        /// <summary>
        /// Creates a line model showing the outlines of all offset surfaces of the offset model
        /// </summary>
        /// <param name="model">The offset model</param>
        /// <returns>The line model</returns>
        public static LineGeometryModel3D ModelToLineMesh(OffsetModel model)
        {
            var lines = new LineGeometryModel3D() { Tag = model };
            UpdateGeometry(model, lines);
            return lines;
        }

        /// <summary>
        /// Rebuilds the mesh of the offset surfaces
        /// </summary>
        /// <param name="model">The offset model</param>
        /// <param name="mesh">The mesh model to update</param>
        /// <param name="cache">The cache of offset face triangulations</param>
        /// <param name="modifiedFaces">Offset surfaces of these faces are always triangulated again. When null, all
        /// offset surfaces are triangulated again</param>
        public static void UpdateGeometry(OffsetModel model, MeshGeometryModel3D mesh, GeometryConversionCache<OffsetFace> cache,
            IEnumerable<Face> modifiedFaces)
        {
            var modified = modifiedFaces != null ? new HashSet<Face>(modifiedFaces) : null;
            var geometry = new MeshGeometry3D()
            {
                Positions = new Vector3Collection(),
                Normals = new Vector3Collection(),
                Indices = new IntCollection(),
                Colors = new Color4Collection(),
            };

            var offsetFaces = model.Faces.Values.Where(x => x.Face.IsActuallyVisible && x.Boundary.Count >= 3).ToList();
            foreach (var offsetFace in offsetFaces)
            {
                var polygon = offsetFace.Boundary.Select(x => GeometryToMeshConverter.ToVector3(x)).ToList();
                var triangulation = cache.Get(offsetFace, polygon, modified == null || modified.Contains(offsetFace.Face));
                GeometryToMeshConverter.AddTriangulation(geometry, triangulation, triangulation.Normal, OffsetColor, false);
            }

            cache.RemoveAllExcept(new HashSet<OffsetFace>(model.Faces.Values));

            mesh.Geometry = geometry;
            mesh.DataContext = offsetFaces.ToArray();
        }

        /// <summary>
        /// Rebuilds the outlines of the offset surfaces
        /// </summary>
        /// <param name="model">The offset model</param>
        /// <param name="lines">The line model to update</param>
        public static void UpdateGeometry(OffsetModel model, LineGeometryModel3D lines)
        {
            var geometry = new LineGeometry3D()
            {
                Positions = new Vector3Collection(),
                Indices = new IntCollection(),
                Colors = new Color4Collection(),
            };

            foreach (var offsetFace in model.Faces.Values.Where(x => x.Face.IsActuallyVisible))
            {
                AddLoop(geometry, offsetFace.Boundary);
                foreach (var opening in offsetFace.Openings)
                    AddLoop(geometry, opening);
            }

            lines.Geometry = geometry;
        }

        private static void AddLoop(LineGeometry3D geometry, List<SIMULTAN.Data.SimMath.SimPoint3D> loop)
        {
            for (int i = 0; i < loop.Count; i++)
            {
                int index = geometry.Positions.Count;
                geometry.Positions.Add(GeometryToMeshConverter.ToVector3(loop[i]));
                geometry.Positions.Add(GeometryToMeshConverter.ToVector3(loop[(i + 1) % loop.Count]));
                geometry.Indices.Add(index);
                geometry.Indices.Add(index + 1);
                geometry.Colors.Add(OffsetLineColor);
                geometry.Colors.Add(OffsetLineColor);
            }
        }
    }
}
