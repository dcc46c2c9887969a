using HelixToolkit.SharpDX.Core;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Linq;
using Color4 = SharpDX.Color4;
using Vector3 = SharpDX.Vector3;

namespace SitePlanner.Viewport
{
    /// <summary>
    /// Builds the triangle meshes which show the faces of a building's geometry in the site planner viewport
    /// </summary>
    public static class BuildingMeshGenerator
    {
        /// <summary>
        /// Builds one mesh of all faces of a geometry model. Each face is triangulated along its boundary (holes are
        /// not cut out) and gets its own vertices, so faces are shaded flat. All vertices get the same color.
        /// </summary>
        /// <param name="geometry">The geometry model</param>
        /// <param name="transform">Converts a position of the model into world space</param>
        /// <param name="color">The color of the vertices</param>
        /// <returns>The mesh and the transformed positions of all vertices used by it</returns>
        public static (MeshGeometry3D mesh, List<SimPoint3D> positions) GenerateMesh(GeometryModelData geometry, Func<SimPoint3D, SimPoint3D> transform, Color4 color)
        {
            var mesh = new MeshGeometry3D()
            {
                Positions = new Vector3Collection(),
                Normals = new Vector3Collection(),
                Indices = new IntCollection(),
                Colors = new Color4Collection(),
            };
            var positions = new List<SimPoint3D>();

            foreach (var face in geometry.Faces)
            {
                var polygon = face.Boundary.GetVertices().Select(x => transform(x.Position)).ToList();
                if (polygon.Count < 3)
                    continue;

                var normal = NewellNormal(polygon);
                if (normal.Length < 1e-12)
                    continue;
                normal.Normalize();

                int offset = mesh.Positions.Count;
                foreach (var p in polygon)
                {
                    mesh.Positions.Add(new Vector3((float)p.X, (float)p.Y, (float)p.Z));
                    mesh.Normals.Add(new Vector3((float)normal.X, (float)normal.Y, (float)normal.Z));
                    mesh.Colors.Add(color);
                    positions.Add(p);
                }
                foreach (var index in Triangulate(polygon, normal))
                    mesh.Indices.Add(offset + index);
            }

            return (mesh, positions);
        }

        /// <summary>
        /// Replaces the vertex colors of a mesh
        /// </summary>
        /// <param name="mesh">The mesh</param>
        /// <param name="color">The new color of all vertices</param>
        public static void SetColor(MeshGeometry3D mesh, Color4 color)
        {
            var colors = new Color4Collection();
            colors.AddRange(Enumerable.Repeat(color, mesh.Positions.Count));
            mesh.Colors = colors;
        }

        /// <summary>
        /// The normal of a polygon by Newell's method (its length is twice the area)
        /// </summary>
        private static SimVector3D NewellNormal(List<SimPoint3D> polygon)
        {
            double x = 0, y = 0, z = 0;
            for (int i = 0; i < polygon.Count; i++)
            {
                var current = polygon[i];
                var next = polygon[(i + 1) % polygon.Count];
                x += (current.Y - next.Y) * (current.Z + next.Z);
                y += (current.Z - next.Z) * (current.X + next.X);
                z += (current.X - next.X) * (current.Y + next.Y);
            }
            return new SimVector3D(x, y, z);
        }

        /// <summary>
        /// Triangulates a planar polygon by ear clipping in the plane that its normal faces most. The triangles keep the
        /// winding of the polygon.
        /// </summary>
        /// <returns>Three indices into the polygon per triangle</returns>
        private static List<int> Triangulate(List<SimPoint3D> polygon, SimVector3D normal)
        {
            // Drop the coordinate the normal is largest in, keeping the orientation
            double ax = Math.Abs(normal.X), ay = Math.Abs(normal.Y), az = Math.Abs(normal.Z);
            Func<SimPoint3D, (double u, double v)> project;
            if (ax >= ay && ax >= az)
                project = normal.X > 0 ? (Func<SimPoint3D, (double, double)>)(p => (p.Y, p.Z)) : (p => (p.Z, p.Y));
            else if (ay >= az)
                project = normal.Y > 0 ? (Func<SimPoint3D, (double, double)>)(p => (p.Z, p.X)) : (p => (p.X, p.Z));
            else
                project = normal.Z > 0 ? (Func<SimPoint3D, (double, double)>)(p => (p.X, p.Y)) : (p => (p.Y, p.X));

            var points = polygon.Select(project).ToList();
            var remaining = Enumerable.Range(0, polygon.Count).ToList();
            var result = new List<int>();

            while (remaining.Count > 3)
            {
                bool clipped = false;
                for (int i = 0; i < remaining.Count; i++)
                {
                    int prev = remaining[(i + remaining.Count - 1) % remaining.Count];
                    int current = remaining[i];
                    int next = remaining[(i + 1) % remaining.Count];

                    // Only convex corners (counter-clockwise in the projection) with no other corner inside are ears
                    if (Cross(points[prev], points[current], points[next]) <= 0)
                        continue;
                    if (remaining.Any(x => x != prev && x != current && x != next && IsInside(points[x], points[prev], points[current], points[next])))
                        continue;

                    result.Add(prev);
                    result.Add(current);
                    result.Add(next);
                    remaining.RemoveAt(i);
                    clipped = true;
                    break;
                }

                // A degenerated polygon (e.g., with collinear corners only) is finished as a fan
                if (!clipped)
                    break;
            }

            for (int i = 1; i < remaining.Count - 1; i++)
            {
                result.Add(remaining[0]);
                result.Add(remaining[i]);
                result.Add(remaining[i + 1]);
            }
            return result;
        }

        private static double Cross((double u, double v) a, (double u, double v) b, (double u, double v) c)
        {
            return (b.u - a.u) * (c.v - a.v) - (b.v - a.v) * (c.u - a.u);
        }

        private static bool IsInside((double u, double v) p, (double u, double v) a, (double u, double v) b, (double u, double v) c)
        {
            return Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0;
        }
    }
}
