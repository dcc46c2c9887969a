using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Algorithms working on whole geometry models
    /// </summary>
    public static class GeometryModelAlgorithms
    {
        /// <summary>
        /// Sets the visibility of all layers and all geometry of the model (in one batch operation)
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="isVisible">The new visibility</param>
        public static void SetAllVisibility(GeometryModelData model, bool isVisible)
        {
            model.StartBatchOperation();
            foreach (var layer in GeometryModelData.AllLayers(model.Layers))
                layer.IsVisible = isVisible;
            foreach (var geometry in model.Geometries)
                geometry.IsVisible = isVisible;
            model.EndBatchOperation();
        }

        /// <summary>
        /// Returns the geometry together with all geometry containing it (edges of vertices, loops of edges, faces of loops,
        /// volumes of faces, proxies of vertices), each once
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <returns>The geometry and all geometry which changes when it changes</returns>
        public static IEnumerable<BaseGeometry> GetAllAffectedGeometries(this IEnumerable<BaseGeometry> geometry)
        {
            HashSet<BaseGeometry> result = new HashSet<BaseGeometry>();
            Stack<BaseGeometry> open = new Stack<BaseGeometry>(geometry);
            while (open.Count > 0)
            {
                var current = open.Pop();
                if (result.Add(current))
                    foreach (var parent in current.ContainingGeometry())
                        open.Push(parent);
            }
            return result;
        }

        /// <summary>
        /// Returns the axis aligned box around all geometry of the models
        /// </summary>
        /// <param name="models">The models</param>
        /// <param name="onlyVisible">When True, only geometry with <see cref="BaseGeometry.IsVisible"/> set takes part</param>
        /// <returns>The box around the vertices of the geometry. Its sizes are infinite when there is no vertex</returns>
        public static SimRect3D Boundary(this IEnumerable<GeometryModelData> models, bool onlyVisible)
        {
            return models.SelectMany(x => x.Geometries).Boundary(onlyVisible);
        }

        /// <summary>
        /// Returns the axis aligned box around the geometry
        /// </summary>
        /// <param name="geometries">The geometry</param>
        /// <param name="onlyVisible">When True, only geometry with <see cref="BaseGeometry.IsVisible"/> set takes part</param>
        /// <returns>The box around the vertices of the geometry. Its sizes are infinite when there is no vertex</returns>
        public static SimRect3D Boundary(this IEnumerable<BaseGeometry> geometries, bool onlyVisible)
        {
            var vertices = geometries.Where(x => !onlyVisible || x.IsVisible).SelectMany(x => x.GetVertices()).ToList();
            if (vertices.Count == 0)
                return new SimRect3D(0, 0, 0, double.PositiveInfinity, double.PositiveInfinity, double.PositiveInfinity);

            var minX = vertices.Min(x => x.Position.X);
            var minY = vertices.Min(x => x.Position.Y);
            var minZ = vertices.Min(x => x.Position.Z);
            return new SimRect3D(minX, minY, minZ,
                vertices.Max(x => x.Position.X) - minX, vertices.Max(x => x.Position.Y) - minY, vertices.Max(x => x.Position.Z) - minZ);
        }

        /// <summary>
        /// Checks that the references between the geometry of a model are consistent: every referenced geometry is part of the
        /// model and every back-reference (edges of vertices, PEdges of edges, faces of loops, PFaces of faces, proxies of vertices)
        /// appears exactly once
        /// </summary>
        /// <param name="model">The model</param>
        /// <exception cref="ModelInconsistentException">Thrown when an inconsistency is found</exception>
        public static void CheckConsistency(GeometryModelData model)
        {
            void Check(bool condition, BaseGeometry geometry, string text)
            {
                if (!condition)
                    throw new ModelInconsistentException(string.Format("Inconsistent geometry {0} (Id={1}): {2}", geometry.Name, geometry.Id, text));
            }

            foreach (var v in model.Vertices)
            {
                Check(v.Edges.Distinct().Count() == v.Edges.Count, v, "duplicate edge reference");
                Check(v.Edges.All(e => e.IsInModel && e.Vertices.Contains(v)), v, "invalid edge reference");
                Check(v.ProxyGeometries.All(p => p.IsInModel && p.Vertex == v), v, "invalid proxy reference");
            }
            foreach (var e in model.Edges)
            {
                Check(e.Vertices.All(v => v.IsInModel && v.Edges.Count(x => x == e) == 1), e, "invalid vertex reference");
                Check(e.PEdges.Distinct().Count() == e.PEdges.Count, e, "duplicate container reference");
                Check(e.PEdges.All(pe => pe.Parent.IsInModel && pe.Parent.Edges.Contains(pe)), e, "invalid container reference");
            }
            foreach (var l in model.EdgeLoops.Cast<BaseEdgeContainer>().Concat(model.Polylines))
                Check(l.Edges.All(pe => pe.Edge.IsInModel && pe.Edge.PEdges.Count(x => x == pe) == 1), l, "invalid edge reference");
            foreach (var f in model.Faces)
            {
                Check(f.Holes.Prepend(f.Boundary).All(l => l.IsInModel && l.Faces.Count(x => x == f) == 1), f, "invalid loop reference");
                Check(f.PFaces.All(pf => pf.Volume.IsInModel && pf.Volume.Faces.Contains(pf)), f, "invalid volume reference");
            }
            foreach (var vol in model.Volumes)
                Check(vol.Faces.All(pf => pf.Face.IsInModel && pf.Face.PFaces.Count(x => x == pf) == 1), vol, "invalid face reference");
        }
    }
}
