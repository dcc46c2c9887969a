using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Algorithms which find structure in geometry: planes and faces enclosed by edges
    /// </summary>
    public static class DetectionAlgorithms
    {
        /// <summary>
        /// Returns the plane which fits the points best (least squares)
        /// </summary>
        /// <param name="points">The points</param>
        /// <returns>A point on the plane (the centroid), the unit normal and the largest distance of a point from the plane</returns>
        public static (SimPoint3D point, SimVector3D normal, double maxDistance) BestFittingPlane(IEnumerable<SimPoint3D> points)
        {
            var list = points.ToList();
            if (list.Count == 0)
                return (new SimPoint3D(0, 0, 0), new SimVector3D(0, 1, 0), 0);
            var c = new SimPoint3D(list.Average(p => p.X), list.Average(p => p.Y), list.Average(p => p.Z));

            double[,] m = new double[3, 3];
            foreach (var p in list)
            {
                double[] d = { p.X - c.X, p.Y - c.Y, p.Z - c.Z };
                for (int i = 0; i < 3; i++)
                    for (int j = 0; j < 3; j++)
                        m[i, j] += d[i] * d[j];
            }

            var (values, vectors) = Eigen(m);
            int smallest = 0;
            for (int i = 1; i < 3; i++)
                if (values[i] < values[smallest])
                    smallest = i;
            var normal = new SimVector3D(vectors[0, smallest], vectors[1, smallest], vectors[2, smallest]);
            normal.Normalize();
            double maxDistance = list.Max(p => Math.Abs(SimVector3D.DotProduct(p - c, normal)));
            return (c, normal, maxDistance);
        }

        /// <summary>
        /// Eigenvalues and eigenvectors (columns) of a symmetric 3x3 matrix (Jacobi rotations)
        /// </summary>
        private static (double[] values, double[,] vectors) Eigen(double[,] matrix)
        {
            double[,] a = (double[,])matrix.Clone();
            double[,] v = { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
            for (int sweep = 0; sweep < 50; sweep++)
            {
                double off = Math.Abs(a[0, 1]) + Math.Abs(a[0, 2]) + Math.Abs(a[1, 2]);
                if (off < 1e-15)
                    break;
                for (int p = 0; p < 2; p++)
                    for (int q = p + 1; q < 3; q++)
                    {
                        if (Math.Abs(a[p, q]) < 1e-300)
                            continue;
                        double theta = (a[q, q] - a[p, p]) / (2 * a[p, q]);
                        double t = Math.Sign(theta) / (Math.Abs(theta) + Math.Sqrt(theta * theta + 1));
                        if (theta == 0)
                            t = 1;
                        double cos = 1 / Math.Sqrt(t * t + 1), sin = t * cos;
                        for (int k = 0; k < 3; k++)
                        {
                            double akp = a[k, p], akq = a[k, q];
                            a[k, p] = cos * akp - sin * akq;
                            a[k, q] = sin * akp + cos * akq;
                        }
                        for (int k = 0; k < 3; k++)
                        {
                            double apk = a[p, k], aqk = a[q, k];
                            a[p, k] = cos * apk - sin * aqk;
                            a[q, k] = sin * apk + cos * aqk;
                        }
                        for (int k = 0; k < 3; k++)
                        {
                            double vkp = v[k, p], vkq = v[k, q];
                            v[k, p] = cos * vkp - sin * vkq;
                            v[k, q] = sin * vkp + cos * vkq;
                        }
                    }
            }
            return (new[] { a[0, 0], a[1, 1], a[2, 2] }, v);
        }

        /// <summary>
        /// Creates faces for the areas enclosed by horizontal edges (edges in a plane y = const). Edges are grouped by their height,
        /// each group is searched for the smallest enclosed areas. Areas which already have a face are skipped.
        /// The faces are created on the layer of their first edge.
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="edges">The edges to search (non horizontal edges are ignored)</param>
        /// <param name="tolerance">Height difference up to which edges count as horizontal and as being on the same height</param>
        /// <returns>The created edge loops and faces</returns>
        public static List<BaseGeometry> DetectXZFaces(GeometryModelData model, List<Edge> edges, double tolerance)
        {
            var result = new List<BaseGeometry>();
            var horizontal = edges.Where(e => Math.Abs(e.Vertices[0].Position.Y - e.Vertices[1].Position.Y) <= tolerance)
                .OrderBy(e => e.Vertices[0].Position.Y).ToList();

            //Group by height
            List<List<Edge>> groups = new List<List<Edge>>();
            foreach (var edge in horizontal)
            {
                if (groups.Count == 0 || Math.Abs(groups.Last()[0].Vertices[0].Position.Y - edge.Vertices[0].Position.Y) > tolerance)
                    groups.Add(new List<Edge>());
                groups.Last().Add(edge);
            }

            foreach (var group in groups)
                result.AddRange(CreateFaces(model, group, new SimVector3D(0, 0, 1), new SimVector3D(1, 0, 0), tolerance));
            return result;
        }

        /// <summary>
        /// Creates faces for the areas enclosed by the edges when all edges lie in one plane.
        /// Areas which already have a face are skipped
        /// </summary>
        /// <param name="edges">The edges</param>
        /// <param name="model">The model</param>
        /// <returns>The created edge loops and faces (empty when the edges are not planar or enclose nothing)</returns>
        public static List<BaseGeometry> DetectFacesFromEdges(List<Edge> edges, GeometryModelData model)
        {
            if (edges.Count < 3)
                return new List<BaseGeometry>();
            double tolerance = model.Model?.CleanupTolerance ?? 0.001;
            var (_, normal, deviation) = BestFittingPlane(edges.SelectMany(e => e.Vertices).Distinct().Select(v => v.Position));
            if (deviation > tolerance)
                return new List<BaseGeometry>();
            var (u, v) = FaceAlgorithms.PlaneAxes(normal);
            return CreateFaces(model, edges, u, v, tolerance * tolerance);
        }

        /// <summary>
        /// Finds the smallest areas enclosed by the edges (projected onto the plane spanned by u and v) and creates faces for them
        /// </summary>
        private static List<BaseGeometry> CreateFaces(GeometryModelData model, List<Edge> edges, SimVector3D u, SimVector3D v, double areaTolerance)
        {
            var result = new List<BaseGeometry>();
            var existing = new HashSet<string>(model.Faces.Select(f => string.Join(",", f.Boundary.Edges.Select(x => x.Edge.Id).OrderBy(x => x))));

            //Edges which start and end at the same vertex enclose nothing
            var cycles = ModelCleanupAlgorithms.PlanarCycles(edges.Where(x => x.Vertices[0] != x.Vertices[1]).ToList(), u, v);
            foreach (var (cycle, _, area) in cycles)
            {
                //Bounded areas are walked counter clockwise
                if (area <= areaTolerance)
                    continue;
                if (!existing.Add(string.Join(",", cycle.Select(x => x.Id).OrderBy(x => x))))
                    continue;

                var layer = cycle[0].Layer;
                var loop = new EdgeLoop(layer, layer.Name, cycle);
                var face = new Face(layer, layer.Name, loop, GeometricOrientation.Forward);
                result.Add(loop);
                result.Add(face);
            }
            return result;
        }
    }
}
