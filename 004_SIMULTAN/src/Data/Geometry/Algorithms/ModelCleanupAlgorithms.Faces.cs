using SIMULTAN.Data.SimMath;
using SIMULTAN.Utils.BackgroundWork;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    public static partial class ModelCleanupAlgorithms
    {
        /// <summary>
        /// Splits faces along the edges which lie inside them (in their plane, closer than the tolerance). Each face is replaced by the
        /// smallest areas enclosed by its boundary, its holes and the edges inside it; holes are given to the area which contains them.
        /// Volumes use all parts instead of the face. Faces which can not be split are moved to the error layer and reported.
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="tolerance">The distance below which edges count as lying on a face</param>
        /// <param name="vertexGrid">The vertex grid (rebuilt)</param>
        /// <param name="faceGrid">The face grid (rebuilt)</param>
        /// <param name="errorLayerName">The name of the (root) layer which receives faces that could not be split</param>
        /// <param name="nameFormat">Format for the names of the parts ({0} name of the face, {1} number of the part)</param>
        /// <param name="faceReplacements">Records which faces have been replaced by which parts</param>
        /// <param name="info">Progress and cancellation, may be null</param>
        /// <returns>Whether splitting succeeded and the geometry which caused problems</returns>
        public static SplitFaceResult SplitFaces(GeometryModelData model, double tolerance, ref AABBGrid vertexGrid, ref AABBGrid faceGrid,
            string errorLayerName, string nameFormat, ReplacementTracker<Face> faceReplacements, BackgroundAlgorithmInfo info)
        {
            var result = new SplitFaceResult { success = true };
            Face current = null;
            try
            {
                var faces = model.Faces.ToList();
                var edgeGrid = new AABBGrid(model.Edges, tolerance);
                for (int i = 0; i < faces.Count; i++)
                {
                    if (info != null && info.CancellationPending)
                        break;
                    current = faces[i];
                    if (!current.IsInModel)
                        continue;
                    if (!SplitFace(model, current, tolerance, edgeGrid, nameFormat, faceReplacements))
                    {
                        //The face could not be split: it is moved to the error layer
                        var errorLayer = model.Layers.FirstOrDefault(x => x.Name == errorLayerName);
                        if (errorLayer == null)
                        {
                            errorLayer = new Layer(model, errorLayerName);
                            model.Layers.Add(errorLayer);
                        }
                        current.Layer = errorLayer;
                        if (result.warningGeometry == null)
                            result.warningGeometry = new List<BaseGeometry>();
                        result.warningGeometry.Add(current);
                    }
                    if (info != null && i % 20 == 0)
                        info.ReportProgress((double)i / faces.Count);
                }
            }
            catch (Exception e)
            {
                result.success = false;
                result.exception = e;
                result.exceptionFace = current;
            }
            vertexGrid = new AABBGrid(model.Vertices, tolerance);
            faceGrid = new AABBGrid(model.Faces, tolerance);
            return result;
        }

        /// <summary>
        /// Splits one face along the edges inside it
        /// </summary>
        /// <returns>False when the face could not be split (its edges do not enclose an area)</returns>
        private static bool SplitFace(GeometryModelData model, Face face, double tolerance, AABBGrid edgeGrid, string nameFormat,
            ReplacementTracker<Face> faceReplacements)
        {
            var normal = face.Normal;
            if (normal.LengthSquared < 0.5)
                return false;
            var (u, v) = FaceAlgorithms.PlaneAxes(normal);
            var origin = face.Boundary.Edges[0].StartVertex.Position;
            var boundary = face.Boundary.GetVertices().Select(x => x.Position).ToList();
            var holes = face.Holes.Select(h => h.GetVertices().Select(x => x.Position).ToList()).ToList();

            bool OnFace(SimPoint3D p)
            {
                if (Math.Abs(SimVector3D.DotProduct(p - origin, normal)) > tolerance)
                    return false;
                if (!FaceAlgorithms.IsInside(boundary, p, normal) && !OnPolygon(boundary, p, tolerance))
                    return false;
                return !holes.Any(h => FaceAlgorithms.IsInside(h, p, normal) && !OnPolygon(h, p, tolerance));
            }

            var own = new HashSet<Edge>(face.Holes.Prepend(face.Boundary).SelectMany(l => l.Edges).Select(x => x.Edge));
            var inner = edgeGrid.Candidates(face, tolerance).Cast<Edge>()
                .Where(e => e.IsInModel && !own.Contains(e) && e.Vertices.All(x => OnFace(x.Position))
                    && OnFace((SimPoint3D)(((SimVector3D)e.Vertices[0].Position + (SimVector3D)e.Vertices[1].Position) / 2)))
                .ToList();
            if (inner.Count == 0)
                return true;

            var cycles = PlanarCycles(own.Concat(inner).ToList(), u, v);
            var outer = cycles.Where(c => c.area > tolerance * tolerance).ToList();
            //Clockwise cycles are outlines of connected parts. The outline containing the face boundary is not a hole
            var boundaryEdges = new HashSet<Edge>(face.Boundary.Edges.Select(x => x.Edge));
            var islands = cycles.Where(c => c.area < -tolerance * tolerance && !c.edges.Any(boundaryEdges.Contains)).ToList();

            //Areas inside the original holes are no parts of the face
            outer = outer.Where(c => !holes.Any(h => FaceAlgorithms.IsInside(h, InnerPoint(c.vertices, u, v, normal), normal))).ToList();
            if (outer.Count <= 1)
                return outer.Count == 1;

            var layer = face.Layer;
            var parts = new List<Face>();
            foreach (var cycle in outer)
            {
                var loop = FindOrCreateLoop(model, layer, face.Boundary.Name, cycle.edges);
                //Islands (clockwise cycles) become holes of the smallest part containing them
                var partHoles = new List<EdgeLoop>();
                foreach (var island in islands)
                {
                    var container = outer.Where(c => FaceAlgorithms.IsInside(c.vertices.Select(x => x.Position).ToList(), island.vertices[0].Position, normal))
                        .OrderBy(c => c.area).FirstOrDefault();
                    if (container == cycle)
                        partHoles.Add(FindOrCreateLoop(model, layer, face.Boundary.Name, island.edges));
                }
                var part = new Face(layer, string.Format(nameFormat, face.Name, parts.Count), loop, face.Orientation, partHoles)
                {
                    Color = new DerivedColor(face.Color)
                };
                //Keep the normal of the original face
                if (SimVector3D.DotProduct(part.Normal, normal) < 0)
                    part.Orientation = part.Orientation == GeometricOrientation.Backward ? GeometricOrientation.Forward : GeometricOrientation.Backward;
                parts.Add(part);
            }

            foreach (var pface in face.PFaces.ToList())
            {
                var volume = pface.Volume;
                volume.Faces.Remove(pface);
                foreach (var part in parts)
                    volume.Faces.Add(new PFace(part, volume, GeometricOrientation.Undefined));
            }
            RemoveFace(face);
            faceReplacements?.AddReplacement(face, parts);
            return true;
        }

        private static EdgeLoop FindOrCreateLoop(GeometryModelData model, Layer layer, string name, List<Edge> edges)
        {
            var key = string.Join(",", edges.Select(x => x.Id).OrderBy(x => x));
            var existing = model.EdgeLoops.FirstOrDefault(l => l.Edges.Count == edges.Count && LoopKey(l) == key);
            return existing ?? new EdgeLoop(layer, name, edges);
        }

        private static bool OnPolygon(List<SimPoint3D> polygon, SimPoint3D p, double tolerance)
        {
            for (int i = 0; i < polygon.Count; i++)
            {
                var a = polygon[i];
                var d = polygon[(i + 1) % polygon.Count] - a;
                var (closest, t) = GeometryAlgorithms.ClosestPointOnLine(p, a, d);
                if (t >= 0 && t <= 1 && (closest - p).Length <= tolerance)
                    return true;
            }
            return false;
        }

        private static SimPoint3D InnerPoint(List<Vertex> polygon, SimVector3D u, SimVector3D v, SimVector3D normal)
        {
            //Midpoint of the first edge moved a little to the left (into a counter clockwise polygon)
            var a = polygon[0].Position;
            var b = polygon[1].Position;
            var direction = b - a;
            var left = SimVector3D.CrossProduct(normal, direction);
            if (left.LengthSquared > 0)
                left.Normalize();
            return (SimPoint3D)(((SimVector3D)a + (SimVector3D)b) / 2) + left * (direction.Length * 1e-3);
        }

        /// <summary>
        /// Returns all cycles of the planar graph of the edges (projected onto the plane spanned by u and v). Bounded areas have a
        /// positive area (counter clockwise), the outlines of connected parts a negative area
        /// </summary>
        internal static List<(List<Edge> edges, List<Vertex> vertices, double area)> PlanarCycles(List<Edge> edges, SimVector3D u, SimVector3D v)
        {
            (double x, double y) P(Vertex vertex) => (SimVector3D.DotProduct((SimVector3D)vertex.Position, u), SimVector3D.DotProduct((SimVector3D)vertex.Position, v));

            var outgoing = new Dictionary<Vertex, List<(double angle, Edge edge, Vertex to)>>();
            foreach (var edge in edges.Distinct())
                for (int i = 0; i < 2; i++)
                {
                    var from = edge.Vertices[i];
                    var to = edge.Vertices[1 - i];
                    var (fx, fy) = P(from);
                    var (tx, ty) = P(to);
                    if (!outgoing.TryGetValue(from, out var list))
                    {
                        list = new List<(double, Edge, Vertex)>();
                        outgoing.Add(from, list);
                    }
                    list.Add((Math.Atan2(ty - fy, tx - fx), edge, to));
                }
            foreach (var list in outgoing.Values)
                list.Sort((a, b) => a.angle.CompareTo(b.angle));

            var result = new List<(List<Edge>, List<Vertex>, double)>();
            var visited = new HashSet<(Edge, Vertex)>();
            foreach (var start in outgoing)
                foreach (var half in start.Value)
                {
                    if (visited.Contains((half.edge, start.Key)))
                        continue;
                    var cycleEdges = new List<Edge>();
                    var cycleVertices = new List<Vertex>();
                    var from = start.Key;
                    var current = half;
                    while (visited.Add((current.edge, from)))
                    {
                        cycleEdges.Add(current.edge);
                        cycleVertices.Add(from);
                        var list = outgoing[current.to];
                        int back = list.FindIndex(x => x.edge == current.edge);
                        from = current.to;
                        current = list[(back - 1 + list.Count) % list.Count];
                    }
                    if (cycleEdges.Count < 3 || cycleEdges.Distinct().Count() != cycleEdges.Count)
                        continue;

                    double area = 0;
                    for (int i = 0; i < cycleVertices.Count; i++)
                    {
                        var (x0, y0) = P(cycleVertices[i]);
                        var (x1, y1) = P(cycleVertices[(i + 1) % cycleVertices.Count]);
                        area += x0 * y1 - x1 * y0;
                    }
                    result.Add((cycleEdges, cycleVertices, area / 2));
                }
            return result;
        }

        /// <summary>
        /// Cuts faces which lie inside other faces (in the same plane, not touching their boundary) out of those faces:
        /// the boundary of the inner face becomes a hole of the outer face
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="tolerance">The distance below which faces count as being in the same plane</param>
        /// <param name="faceGrid">The face grid (rebuilt)</param>
        /// <param name="info">Progress and cancellation, may be null</param>
        public static void SplitContainedFaces(GeometryModelData model, double tolerance, ref AABBGrid faceGrid, BackgroundAlgorithmInfo info)
        {
            faceGrid = new AABBGrid(model.Faces, tolerance);
            foreach (var outer in model.Faces.ToList())
            {
                if (info != null && info.CancellationPending)
                    break;
                var normal = outer.Normal;
                var origin = outer.Boundary.Edges[0].StartVertex.Position;
                var boundary = outer.Boundary.GetVertices().Select(x => x.Position).ToList();
                var boundaryVertices = new HashSet<Vertex>(outer.Boundary.GetVertices());
                var holeKeys = new HashSet<string>(outer.Holes.Select(LoopKey));

                foreach (Face inner in faceGrid.Candidates(outer, tolerance))
                {
                    if (inner == outer || holeKeys.Contains(LoopKey(inner.Boundary)) || LoopKey(inner.Boundary) == LoopKey(outer.Boundary))
                        continue;
                    var innerVertices = inner.Boundary.GetVertices();
                    bool contained = innerVertices.All(x => !boundaryVertices.Contains(x)
                        && Math.Abs(SimVector3D.DotProduct(x.Position - origin, normal)) <= tolerance
                        && FaceAlgorithms.IsInside(boundary, x.Position, normal) && !OnPolygon(boundary, x.Position, tolerance));
                    //Not inside an existing hole
                    contained &= !outer.Holes.Any(h => FaceAlgorithms.IsInside(h.GetVertices().Select(x => x.Position).ToList(), innerVertices[0].Position, normal));
                    if (contained)
                    {
                        outer.Holes.Add(inner.Boundary);
                        holeKeys.Add(LoopKey(inner.Boundary));
                    }
                }
            }
            faceGrid = new AABBGrid(model.Faces, tolerance);
        }
    }
}
