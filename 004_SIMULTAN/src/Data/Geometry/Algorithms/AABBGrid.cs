using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// A uniform grid over axis aligned bounding boxes of geometry. Used to find geometry close to other geometry quickly
    /// </summary>
    public class AABBGrid
    {
        private readonly double cellSize;
        private readonly Dictionary<(long, long, long), List<BaseGeometry>> cells = new Dictionary<(long, long, long), List<BaseGeometry>>();
        private readonly Dictionary<BaseGeometry, (SimPoint3D min, SimPoint3D max)> boxes = new Dictionary<BaseGeometry, (SimPoint3D, SimPoint3D)>();

        /// <summary>
        /// Initializes a new instance of the AABBGrid class
        /// </summary>
        /// <param name="geometries">The geometry to store</param>
        /// <param name="tolerance">Boxes are enlarged by this distance</param>
        internal AABBGrid(IEnumerable<BaseGeometry> geometries, double tolerance)
        {
            var list = geometries.ToList();
            foreach (var geo in list)
                boxes[geo] = Box(geo, tolerance);

            //Cell size: average box extent, at least a few tolerances
            double extent = boxes.Values.Select(b => Math.Max(b.max.X - b.min.X, Math.Max(b.max.Y - b.min.Y, b.max.Z - b.min.Z))).DefaultIfEmpty(1).Average();
            cellSize = Math.Max(extent, Math.Max(tolerance * 4, 1e-6));

            foreach (var entry in boxes)
                foreach (var cell in Cells(entry.Value.min, entry.Value.max))
                {
                    if (!cells.TryGetValue(cell, out var content))
                    {
                        content = new List<BaseGeometry>();
                        cells.Add(cell, content);
                    }
                    content.Add(entry.Key);
                }
        }

        /// <summary>
        /// Returns the geometry whose boxes overlap the box of the given geometry (without the geometry itself)
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <param name="tolerance">The box of the geometry is enlarged by this distance</param>
        /// <returns>Candidates close to the geometry</returns>
        internal IEnumerable<BaseGeometry> Candidates(BaseGeometry geometry, double tolerance)
        {
            var (min, max) = Box(geometry, tolerance);
            HashSet<BaseGeometry> result = new HashSet<BaseGeometry>();
            foreach (var cell in Cells(min, max))
                if (cells.TryGetValue(cell, out var content))
                    foreach (var geo in content)
                        if (geo != geometry && Overlap(boxes[geo], (min, max)))
                            result.Add(geo);
            return result;
        }

        private static bool Overlap((SimPoint3D min, SimPoint3D max) a, (SimPoint3D min, SimPoint3D max) b)
        {
            return a.min.X <= b.max.X && b.min.X <= a.max.X && a.min.Y <= b.max.Y && b.min.Y <= a.max.Y && a.min.Z <= b.max.Z && b.min.Z <= a.max.Z;
        }

        private IEnumerable<(long, long, long)> Cells(SimPoint3D min, SimPoint3D max)
        {
            long x0 = (long)Math.Floor(min.X / cellSize), x1 = (long)Math.Floor(max.X / cellSize);
            long y0 = (long)Math.Floor(min.Y / cellSize), y1 = (long)Math.Floor(max.Y / cellSize);
            long z0 = (long)Math.Floor(min.Z / cellSize), z1 = (long)Math.Floor(max.Z / cellSize);
            for (long x = x0; x <= x1; x++)
                for (long y = y0; y <= y1; y++)
                    for (long z = z0; z <= z1; z++)
                        yield return (x, y, z);
        }

        /// <summary>
        /// Returns the bounding box of a geometry, enlarged by the tolerance
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <param name="tolerance">The enlargement</param>
        /// <returns>The minimum and maximum corner</returns>
        internal static (SimPoint3D min, SimPoint3D max) Box(BaseGeometry geometry, double tolerance)
        {
            var points = geometry.GetVertices().Select(x => x.Position).ToList();
            if (points.Count == 0)
                return (new SimPoint3D(0, 0, 0), new SimPoint3D(0, 0, 0));
            return (new SimPoint3D(points.Min(p => p.X) - tolerance, points.Min(p => p.Y) - tolerance, points.Min(p => p.Z) - tolerance),
                new SimPoint3D(points.Max(p => p.X) + tolerance, points.Max(p => p.Y) + tolerance, points.Max(p => p.Z) + tolerance));
        }
    }
}
