using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Algorithms working on volumes. Brutto values include the outer offsets (thicknesses) of the bounding faces,
    /// netto values exclude the inner offsets. The offsets come from the <see cref="OffsetModel"/>.
    /// </summary>
    public static class VolumeAlgorithms
    {
        #region Floors, ceilings

        /// <summary>
        /// Returns the faces of the volume whose outward normal points down (floors)
        /// </summary>
        private static List<PFace> Floors(Volume volume)
        {
            return volume.Faces.Where(pf => FaceAlgorithms.IsFloorOrCeiling(pf.Face) && OutwardNormal(pf).Y < 0).ToList();
        }

        /// <summary>
        /// Returns the faces of the volume whose outward normal points up (ceilings)
        /// </summary>
        private static List<PFace> Ceilings(Volume volume)
        {
            return volume.Faces.Where(pf => FaceAlgorithms.IsFloorOrCeiling(pf.Face) && OutwardNormal(pf).Y > 0).ToList();
        }

        private static SimVector3D OutwardNormal(PFace pface)
        {
            return pface.Orientation == GeometricOrientation.Backward ? -pface.Face.Normal : pface.Face.Normal;
        }

        /// <summary>
        /// Returns the thickness of the face towards the inside and towards the outside of the volume
        /// </summary>
        private static (double inside, double outside) Offsets(PFace pface)
        {
            var (inner, outer) = pface.Face.ModelGeometry?.OffsetModel.GetOffset(pface.Face) ?? (0, 0);
            //inner is against the face normal. When the normal points out of the volume, inner points into the volume
            if (pface.Orientation == GeometricOrientation.Backward)
                return (outer, inner);
            return (inner, outer);
        }

        #endregion

        /// <summary>
        /// Returns the enclosed volume (divergence theorem)
        /// </summary>
        /// <param name="volume">The volume</param>
        /// <returns>The enclosed volume</returns>
        public static double Volume(Volume volume)
        {
            double result = 0;
            foreach (var pf in volume.Faces)
            {
                double contribution = FaceAlgorithms.SignedVolumeContribution(pf.Face);
                result += pf.Orientation == GeometricOrientation.Backward ? -contribution : contribution;
            }
            return Math.Abs(result);
        }

        /// <summary>
        /// Returns the reference, brutto and netto volume. Brutto and netto are calculated from the floor areas and heights
        /// </summary>
        /// <param name="volume">The volume</param>
        /// <returns>The reference, brutto and netto volume</returns>
        public static (double reference, double brutto, double netto) VolumeBruttoNetto(Volume volume)
        {
            double reference = Volume(volume);
            var (refArea, bruttoArea, nettoArea) = AreaBruttoNetto(volume);
            var (refHeight, nettoHeight, bruttoHeight) = Height(volume);
            if (refArea <= 0 || refHeight <= 0)
                return (reference, reference, reference);
            //Scale the reference volume with the ratio of the prism volumes
            double scale = reference / (refArea * refHeight);
            return (reference, bruttoArea * bruttoHeight * scale, nettoArea * nettoHeight * scale);
        }

        /// <summary>
        /// Returns the height of the volume: reference (between the lowest and the highest vertex), clear (netto, without the
        /// inner thickness of floor and ceiling) and brutto (with the outer thickness of floor and ceiling)
        /// </summary>
        /// <param name="volume">The volume</param>
        /// <returns>The reference, clear and brutto height</returns>
        public static (double reference, double clear, double brutto) Height(Volume volume)
        {
            var (floorRef, ceilingRef) = ElevationReference(volume);
            var (floor, ceiling) = Elevation(volume);
            double reference = ceilingRef - floorRef;

            double floorOutside = Floors(volume).Select(x => Offsets(x).outside).DefaultIfEmpty(0).Max();
            double ceilingOutside = Ceilings(volume).Select(x => Offsets(x).outside).DefaultIfEmpty(0).Max();
            return (reference, ceiling - floor, reference + floorOutside + ceilingOutside);
        }

        /// <summary>
        /// Returns the elevation of the floor and the ceiling (without the inner thickness of floor and ceiling)
        /// </summary>
        /// <param name="volume">The volume</param>
        /// <returns>The floor and the ceiling elevation</returns>
        public static (double floor, double ceiling) Elevation(Volume volume)
        {
            var (floorRef, ceilingRef) = ElevationReference(volume);
            double floorInside = Floors(volume).Select(x => Offsets(x).inside).DefaultIfEmpty(0).Max();
            double ceilingInside = Ceilings(volume).Select(x => Offsets(x).inside).DefaultIfEmpty(0).Max();
            return (floorRef + floorInside, ceilingRef - ceilingInside);
        }

        /// <summary>
        /// Returns the elevation of the lowest and the highest vertex of the volume
        /// </summary>
        /// <param name="volume">The volume</param>
        /// <returns>The floor and the ceiling reference elevation</returns>
        public static (double floor, double ceiling) ElevationReference(Volume volume)
        {
            var vertices = volume.GetVertices();
            if (vertices.Count == 0)
                return (0, 0);
            return (vertices.Min(x => x.Position.Y), vertices.Max(x => x.Position.Y));
        }

        /// <summary>
        /// Returns the floor area: reference (of the floor faces), brutto (the floor outline moved outwards by the outer thickness
        /// of the walls) and netto (moved inwards by the inner thickness of the walls)
        /// </summary>
        /// <param name="volume">The volume</param>
        /// <returns>The reference, brutto and netto area</returns>
        public static (double reference, double brutto, double netto) AreaBruttoNetto(Volume volume)
        {
            double reference = 0, brutto = 0, netto = 0;
            foreach (var floor in Floors(volume))
            {
                reference += FaceAlgorithms.Area(floor.Face);
                brutto += OffsetOutlineArea(volume, floor.Face, false);
                netto += OffsetOutlineArea(volume, floor.Face, true);
            }
            return (reference, brutto, netto);
        }

        /// <summary>
        /// Returns the length of the outline of the floor faces
        /// </summary>
        /// <param name="volume">The volume</param>
        /// <returns>The floor perimeter</returns>
        public static double FloorPerimeter(Volume volume)
        {
            return Floors(volume).Sum(x => x.Face.Boundary.Edges.Sum(pe => EdgeAlgorithms.Length(pe.Edge)));
        }

        /// <summary>
        /// Returns the area of a floor face after moving each boundary edge (in the XZ plane) by the thickness of the wall
        /// of the volume at that edge
        /// </summary>
        private static double OffsetOutlineArea(Volume volume, Face floor, bool inwards)
        {
            var loop = floor.Boundary;
            int count = loop.Edges.Count;
            if (count < 3)
                return 0;

            //2D outline (x, z), counter clockwise
            var points = loop.Edges.Select(pe => pe.StartVertex.Position).ToList();
            double signedArea = 0;
            for (int i = 0; i < count; i++)
                signedArea += points[i].X * points[(i + 1) % count].Z - points[(i + 1) % count].X * points[i].Z;
            bool ccw = signedArea > 0;

            //Offset line of each edge
            List<(double px, double pz, double dx, double dz)> lines = new List<(double, double, double, double)>();
            for (int i = 0; i < count; i++)
            {
                var pe = loop.Edges[i];
                var a = points[i];
                var b = points[(i + 1) % count];
                double dx = b.X - a.X, dz = b.Z - a.Z;
                double length = Math.Sqrt(dx * dx + dz * dz);
                if (length == 0)
                    return FaceAlgorithms.Area(floor);
                //Left normal of a ccw outline points inwards
                double nx = -dz / length, nz = dx / length;
                if (!ccw)
                {
                    nx = -nx;
                    nz = -nz;
                }

                var wall = volume.Faces.FirstOrDefault(pf => pf.Face != floor && pf.Face.Boundary.Edges.Any(x => x.Edge == pe.Edge));
                double distance = 0;
                if (wall != null)
                    distance = inwards ? Offsets(wall).inside : -Offsets(wall).outside;
                lines.Add((a.X + nx * distance, a.Z + nz * distance, dx, dz));
            }

            //Intersect neighbouring lines
            List<(double x, double z)> result = new List<(double, double)>();
            for (int i = 0; i < count; i++)
            {
                var l0 = lines[(i + count - 1) % count];
                var l1 = lines[i];
                double det = l0.dx * l1.dz - l0.dz * l1.dx;
                if (Math.Abs(det) < 1e-12)
                {
                    result.Add((l1.px, l1.pz));
                    continue;
                }
                double t = ((l1.px - l0.px) * l1.dz - (l1.pz - l0.pz) * l1.dx) / det;
                result.Add((l0.px + t * l0.dx, l0.pz + t * l0.dz));
            }

            double area = 0;
            for (int i = 0; i < count; i++)
                area += result[i].x * result[(i + 1) % count].z - result[(i + 1) % count].x * result[i].z;
            double holes = floor.Holes.Sum(h => FaceAlgorithms.NewellVector(h).Length / 2.0);
            return Math.Abs(area) / 2.0 - holes;
        }

        /// <summary>
        /// Adds all vertices of the volume to the list
        /// </summary>
        /// <param name="volume">The volume</param>
        /// <param name="vertices">The list to which the vertices are added</param>
        public static void ContainedGeometry(Volume volume, ref List<BaseGeometry> vertices)
        {
            foreach (var pf in volume.Faces)
                FaceAlgorithms.ContainedGeometry(pf.Face, ref vertices);
        }

        /// <summary>
        /// Returns the edges of the volume which are not used by exactly two of its faces (the volume is not closed there)
        /// </summary>
        /// <param name="volume">The volume</param>
        /// <returns>The unclosed edges</returns>
        public static List<Edge> FindUnclosedEdges(Volume volume)
        {
            Dictionary<Edge, int> usage = new Dictionary<Edge, int>();
            foreach (var pf in volume.Faces)
                foreach (var loop in pf.Face.Holes.Prepend(pf.Face.Boundary))
                    foreach (var pe in loop.Edges)
                    {
                        usage.TryGetValue(pe.Edge, out int count);
                        usage[pe.Edge] = count + 1;
                    }
            return usage.Where(x => x.Value != 2).Select(x => x.Key).ToList();
        }
    }
}
