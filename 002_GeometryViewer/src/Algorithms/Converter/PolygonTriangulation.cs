/*
 * Splits a planar polygon into triangles whose indices refer to the polygon's own points, which
 * are copied unchanged into the positions. Triangulate gets the Newell normal, projects each point
 * onto two axes perpendicular to it, then clips ears one at a time with IsEar and the 2D cross
 * product, and closes whatever remains with a fan. Fewer than three points or a near-zero normal
 * give a triangulation without indices. Each result also keeps a copy of the input points.
 */
using SharpDX;
using System;
using System.Collections.Generic;

namespace GeometryViewer.Algorithms.Converter
{
    /// <summary>
    /// Triangulates planar polygons for rendering
    /// </summary>
    public static class PolygonTriangulation
    {
        /// <summary>
        /// Triangulates a planar, simple polygon by ear clipping in the plane of the polygon
        /// </summary>
        /// <param name="polygon">The points of the polygon in order</param>
        /// <returns>The triangulation</returns>
        public static CachedTriangulation Triangulate(List<Vector3> polygon)
        {
            var positions = new List<Vector3>(polygon);
            var indices = new List<int>();
            var normal = NewellNormal(polygon);

            // The squared length is tested before Normalize, so collinear or coinciding points
            // never reach a division by almost zero.
            if (polygon.Count < 3 || normal.LengthSquared() < 1e-20f)
                return new CachedTriangulation(new List<Vector3>(polygon), positions, normal, indices);

            normal.Normalize();

            //2D coordinates in the plane of the polygon
            var axisU = Math.Abs(normal.X) < 0.9f ? Vector3.Cross(normal, Vector3.UnitX) : Vector3.Cross(normal, Vector3.UnitY);
            // The helper axis is X unless the normal lies close to it, which keeps this cross
            // product well away from zero; u, v and the normal form a right-handed frame.
            axisU.Normalize();
            var axisV = Vector3.Cross(normal, axisU);
            var points = new List<Vector2>(polygon.Count);
            // For the square (0,0,0),(1,0,0),(1,1,0),(0,1,0) with normal (0,0,1), u is (0,1,0) and
            // v is (-1,0,0), so each point maps to (y,-x).
            foreach (var p in polygon)
                points.Add(new Vector2(Vector3.Dot(p, axisU), Vector3.Dot(p, axisV)));

            var remaining = new List<int>();
            for (int i = 0; i < polygon.Count; i++)
                remaining.Add(i);

            int guard = 0;
            while (remaining.Count > 3 && guard < polygon.Count * polygon.Count)
            {
                guard++;
                bool clipped = false;
                for (int i = 0; i < remaining.Count; i++)
                {
                    int prev = remaining[(i + remaining.Count - 1) % remaining.Count];
                    int current = remaining[i];
                    int next = remaining[(i + 1) % remaining.Count];

                    // The first ear found is clipped; in the square, corner 0 with neighbours 3
                    // and 1 is an ear, giving triangle (3,0,1).
                    if (IsEar(points, remaining, prev, current, next))
                    {
                        indices.Add(prev);
                        indices.Add(current);
                        indices.Add(next);
                        remaining.RemoveAt(i);
                        clipped = true;
                        break;
                    }
                }

                // Degenerated polygons: finish with a fan
                if (!clipped)
                    break;
            }

            // With three corners left this adds the last triangle, e.g. (1,2,3) for the square,
            // giving indices 3,0,1,1,2,3.
            for (int i = 1; i < remaining.Count - 1; i++)
            {
                indices.Add(remaining[0]);
                indices.Add(remaining[i]);
                indices.Add(remaining[i + 1]);
            }

            return new CachedTriangulation(new List<Vector3>(polygon), positions, normal, indices);
        }

        /// <summary>
        /// The (not normalized) normal of a polygon after Newell
        /// </summary>
        private static Vector3 NewellNormal(List<Vector3> polygon)
        {
            var normal = Vector3.Zero;
            for (int i = 0; i < polygon.Count; i++)
            {
                var a = polygon[i];
                var b = polygon[(i + 1) % polygon.Count];
                // Each edge adds twice the signed area of its projection; in the square only edge
                // 2 to 3 adds (1-0)*(1+1)=2 to Z.
                normal.X += (a.Y - b.Y) * (a.Z + b.Z);
                normal.Y += (a.Z - b.Z) * (a.X + b.X);
                normal.Z += (a.X - b.X) * (a.Y + b.Y);
            }
            return normal;
        }

        private static float Cross(Vector2 o, Vector2 a, Vector2 b)
        {
            // Z component of (a-o)x(b-o): positive when o, a, b turn counterclockwise.
            return (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);
        }

        private static bool IsEar(List<Vector2> points, List<int> remaining, int prev, int current, int next)
        {
            var a = points[prev];
            var b = points[current];
            var c = points[next];

            //Convex corner (the 2D axes are chosen so that the polygon runs counter clockwise)
            if (Cross(a, b, c) <= 0)
                return false;

            foreach (var index in remaining)
            {
                if (index == prev || index == current || index == next)
                    continue;

                var p = points[index];
                // The tests include zero, so a point on the triangle's border also rejects the
                // ear; such polygons can end in the fan.
                if (Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0)
                    return false;
            }
            return true;
        }
    }
}
