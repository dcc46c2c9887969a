using SIMULTAN.Data.SimMath;
using SIMULTAN.Utils.BackgroundWork;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Algorithms which clean up a geometry model: merging duplicates, removing degenerated geometry and splitting intersecting
    /// geometry. The algorithms record what they merged and replaced, so that components and relations attached to the removed
    /// geometry can be moved to the remaining geometry afterwards.
    /// </summary>
    public static partial class ModelCleanupAlgorithms
    {
        #region Trackers

        /// <summary>
        /// Records which geometry has been merged into which
        /// </summary>
        /// <typeparam name="T">The type of geometry</typeparam>
        public class MergeTracker<T> where T : BaseGeometry
        {
            private Dictionary<T, List<T>> merges = new Dictionary<T, List<T>>();

            /// <summary>
            /// Records that a geometry has been merged into a target geometry
            /// </summary>
            /// <param name="target">The remaining geometry</param>
            /// <param name="merged">The removed geometry</param>
            public void AddMerge(T target, T merged)
            {
                if (!merges.TryGetValue(target, out var list))
                {
                    list = new List<T>();
                    merges.Add(target, list);
                }
                list.Add(merged);

                //Geometry merged into the removed geometry earlier now belongs to the target
                if (merges.TryGetValue(merged, out var earlier))
                {
                    list.AddRange(earlier);
                    merges.Remove(merged);
                }
            }

            /// <summary>
            /// Returns all merges: the remaining geometry and the geometry merged into it
            /// </summary>
            /// <returns>The merges</returns>
            public List<(T target, List<T> merged)> AsList()
            {
                return merges.Select(x => (x.Key, x.Value.ToList())).ToList();
            }
        }

        /// <summary>
        /// Records which geometry has been replaced by which (e.g. an edge by the parts it has been split into)
        /// </summary>
        /// <typeparam name="T">The type of geometry</typeparam>
        public class ReplacementTracker<T> where T : BaseGeometry
        {
            private Dictionary<T, List<T>> replacements = new Dictionary<T, List<T>>();

            /// <summary>
            /// Records that a geometry has been replaced
            /// </summary>
            /// <param name="original">The removed geometry</param>
            /// <param name="replacements">The geometry which replaces it</param>
            public void AddReplacement(T original, IEnumerable<T> replacements)
            {
                this.replacements[original] = replacements.ToList();
            }

            /// <summary>
            /// Returns the geometry which finally replaces a geometry (following repeated replacements)
            /// </summary>
            /// <param name="original">The geometry</param>
            /// <returns>The replacing geometry, or the geometry itself when it has not been replaced</returns>
            public List<T> GetFinalReplacements(T original)
            {
                if (!replacements.TryGetValue(original, out var direct))
                    return new List<T> { original };
                return direct.SelectMany(GetFinalReplacements).Distinct().ToList();
            }

            /// <summary>
            /// Returns all replaced geometry (which is not itself the result of a replacement) with the geometry finally replacing it
            /// </summary>
            /// <returns>The replacements</returns>
            public List<(T original, List<T> replacements)> GetReplacements()
            {
                var produced = new HashSet<T>(replacements.Values.SelectMany(x => x));
                return replacements.Keys.Where(x => !produced.Contains(x)).Select(x => (x, GetFinalReplacements(x))).ToList();
            }
        }

        /// <summary>
        /// The result of <see cref="SplitFaces"/>
        /// </summary>
        public struct SplitFaceResult
        {
            /// <summary>
            /// True when splitting succeeded
            /// </summary>
            public bool success;
            /// <summary>
            /// The exception which stopped the splitting (when not successful)
            /// </summary>
            public Exception exception;
            /// <summary>
            /// The face which was processed when the exception occurred, may be null
            /// </summary>
            public Face exceptionFace;
            /// <summary>
            /// Geometry which could not be handled completely (faces or edge loops), may be null
            /// </summary>
            public List<BaseGeometry> warningGeometry;
        }

        #endregion

        #region Vertices

        /// <summary>
        /// Merges vertices which are closer than the tolerance. Edges, proxies and geo-references of the removed vertices
        /// are moved to the remaining vertex. Edges which become degenerated (both ends at the same vertex) are removed.
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="tolerance">The distance below which vertices are merged</param>
        /// <param name="vertexGrid">The vertex grid (rebuilt by this method)</param>
        /// <param name="edgeGrid">The edge grid (reset, since edges change)</param>
        /// <param name="tracker">Records the merges</param>
        /// <param name="info">Progress and cancellation, may be null</param>
        /// <returns>The number of removed vertices</returns>
        public static int RemoveDuplicateVertices(GeometryModelData model, double tolerance, ref AABBGrid vertexGrid, ref AABBGrid edgeGrid,
            MergeTracker<Vertex> tracker, BackgroundAlgorithmInfo info)
        {
            var vertices = model.Vertices.ToList();
            vertexGrid = new AABBGrid(vertices, tolerance);
            edgeGrid = null;
            HashSet<Vertex> removed = new HashSet<Vertex>();
            double toleranceSquared = tolerance * tolerance;

            for (int i = 0; i < vertices.Count; i++)
            {
                if (info != null && info.CancellationPending)
                    return removed.Count;
                var target = vertices[i];
                if (removed.Contains(target))
                    continue;

                foreach (Vertex other in vertexGrid.Candidates(target, tolerance).OrderBy(x => x.Id))
                {
                    if (removed.Contains(other) || (other.Position - target.Position).LengthSquared > toleranceSquared)
                        continue;
                    MergeVertex(model, other, target);
                    tracker?.AddMerge(target, other);
                    removed.Add(other);
                }
                if (info != null && i % 100 == 0)
                    info.ReportProgress((double)i / vertices.Count);
            }
            return removed.Count;
        }

        private static void MergeVertex(GeometryModelData model, Vertex source, Vertex target)
        {
            foreach (var edge in source.Edges.ToList())
            {
                int index = edge.Vertices.IndexOf(source);
                edge.Vertices[index] = target;
                source.Edges.Remove(edge);
                if (edge.Vertices[0] == edge.Vertices[1])
                    RemoveDegeneratedEdge(edge, target);
                else
                {
                    if (!target.Edges.Contains(edge))
                        target.Edges.Add(edge);
                    foreach (var container in edge.PEdges.Select(x => x.Parent).Distinct())
                        container.UpdateOrientations();
                }
            }
            foreach (var proxy in source.ProxyGeometries.ToList())
            {
                source.ProxyGeometries.Remove(proxy);
                proxy.Vertex = target;
                target.ProxyGeometries.Add(proxy);
            }
            for (int i = 0; i < model.GeoReferences.Count; i++)
                if (model.GeoReferences[i].Vertex == source)
                    model.GeoReferences[i] = new GeoReference(target, model.GeoReferences[i].ReferencePoint);
            source.RemoveFromModel();
        }

        private static void RemoveDegeneratedEdge(Edge edge, Vertex vertex)
        {
            foreach (var pedge in edge.PEdges.ToList())
                pedge.Parent.Edges.Remove(pedge);
            //The edge is no longer registered at the vertex, so the model must not unregister it
            edge.Vertices[0] = vertex;
            edge.Vertices[1] = vertex;
            edge.RemoveFromModel();
        }

        #endregion

        #region Edges

        /// <summary>
        /// Merges edges which connect the same two vertices. Edge loops and polylines use the remaining edge instead
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="edgeGrid">The edge grid (rebuilt by this method)</param>
        /// <param name="tracker">Records the merges</param>
        /// <param name="info">Progress and cancellation, may be null</param>
        /// <returns>The number of removed edges</returns>
        public static int RemoveDuplicateEdges(GeometryModelData model, ref AABBGrid edgeGrid, MergeTracker<Edge> tracker, BackgroundAlgorithmInfo info)
        {
            int count = 0;
            var groups = model.Edges.GroupBy(e => e.Vertices[0].Id < e.Vertices[1].Id ? (e.Vertices[0], e.Vertices[1]) : (e.Vertices[1], e.Vertices[0]))
                .Where(g => g.Count() > 1).Select(g => g.ToList()).ToList();
            foreach (var group in groups)
            {
                if (info != null && info.CancellationPending)
                    break;
                var target = group[0];
                foreach (var other in group.Skip(1))
                {
                    foreach (var pedge in other.PEdges.ToList())
                    {
                        var container = pedge.Parent;
                        container.Edges[container.Edges.IndexOf(pedge)] = new PEdge(target, GeometricOrientation.Undefined, container);
                    }
                    other.RemoveFromModel();
                    tracker?.AddMerge(target, other);
                    count++;
                }
            }
            edgeGrid = new AABBGrid(model.Edges, 0);
            return count;
        }

        /// <summary>
        /// Splits edges at vertices which lie on them (closer than the tolerance, not at the ends)
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="tolerance">The distance below which a vertex lies on an edge</param>
        /// <param name="vertexGrid">The vertex grid (rebuilt)</param>
        /// <param name="edgeGrid">The edge grid (rebuilt)</param>
        /// <param name="edgeReplacements">Records which edges have been replaced by which parts</param>
        /// <param name="info">Progress and cancellation, may be null</param>
        /// <returns>The number of split edges</returns>
        public static int SplitEdgeVertexIntersections(GeometryModelData model, double tolerance, ref AABBGrid vertexGrid, ref AABBGrid edgeGrid,
            ReplacementTracker<Edge> edgeReplacements, BackgroundAlgorithmInfo info)
        {
            vertexGrid = new AABBGrid(model.Vertices, tolerance);
            int count = 0;
            foreach (var edge in model.Edges.ToList())
            {
                if (info != null && info.CancellationPending)
                    break;
                var onEdge = vertexGrid.Candidates(edge, tolerance).Cast<Vertex>()
                    .Where(v => !edge.Vertices.Contains(v))
                    .Select(v => (v, t: Parameter(edge, v.Position, tolerance)))
                    .Where(x => x.t.HasValue)
                    .OrderBy(x => x.t.Value).Select(x => x.v).ToList();
                if (onEdge.Count > 0)
                {
                    var parts = SplitEdgeAt(edge, onEdge);
                    edgeReplacements?.AddReplacement(edge, parts);
                    count++;
                }
            }
            edgeGrid = new AABBGrid(model.Edges, tolerance);
            return count;
        }

        /// <summary>
        /// Splits edges which cross each other: a vertex is created at the crossing and both edges are split there
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="tolerance">The distance below which edges touch</param>
        /// <param name="edgeGrid">The edge grid (rebuilt)</param>
        /// <param name="edgeReplacements">Records which edges have been replaced by which parts</param>
        /// <param name="info">Progress and cancellation, may be null</param>
        /// <returns>The number of crossings</returns>
        public static int SplitEdgeEdgeIntersections(GeometryModelData model, double tolerance, ref AABBGrid edgeGrid,
            ReplacementTracker<Edge> edgeReplacements, BackgroundAlgorithmInfo info)
        {
            var edges = model.Edges.ToList();
            edgeGrid = new AABBGrid(edges, tolerance);
            Dictionary<Edge, List<(Vertex vertex, double t)>> splits = new Dictionary<Edge, List<(Vertex, double)>>();
            int count = 0;

            for (int i = 0; i < edges.Count; i++)
            {
                if (info != null && info.CancellationPending)
                    break;
                var a = edges[i];
                foreach (Edge b in edgeGrid.Candidates(a, tolerance))
                {
                    if (b.Id <= a.Id || a.Vertices.Any(v => b.Vertices.Contains(v)))
                        continue;
                    var crossing = Crossing(a, b, tolerance);
                    if (crossing == null)
                        continue;

                    var (point, ta, tb) = crossing.Value;
                    var vertex = new Vertex(a.Layer, a.Name, point);
                    AddSplit(splits, a, vertex, ta);
                    AddSplit(splits, b, vertex, tb);
                    count++;
                }
            }

            foreach (var split in splits)
            {
                var parts = SplitEdgeAt(split.Key, split.Value.OrderBy(x => x.t).Select(x => x.vertex).ToList());
                edgeReplacements?.AddReplacement(split.Key, parts);
            }
            edgeGrid = new AABBGrid(model.Edges, tolerance);
            return count;
        }

        private static void AddSplit(Dictionary<Edge, List<(Vertex, double)>> splits, Edge edge, Vertex vertex, double t)
        {
            if (!splits.TryGetValue(edge, out var list))
            {
                list = new List<(Vertex, double)>();
                splits.Add(edge, list);
            }
            list.Add((vertex, t));
        }

        /// <summary>
        /// Returns the parameter (0..1) of a point on an edge when the point lies on the inner part of the edge
        /// </summary>
        private static double? Parameter(Edge edge, SimPoint3D point, double tolerance)
        {
            var p0 = edge.Vertices[0].Position;
            var direction = EdgeAlgorithms.Direction(edge);
            double length = direction.Length;
            if (length <= 2 * tolerance)
                return null;
            double t = SimVector3D.DotProduct(point - p0, direction) / (length * length);
            var closest = p0 + direction * t;
            if ((closest - point).Length > tolerance || t * length <= tolerance || (1 - t) * length <= tolerance)
                return null;
            return t;
        }

        /// <summary>
        /// Returns the crossing point of two edges and the parameters on both edges, null when they do not cross
        /// </summary>
        private static (SimPoint3D point, double ta, double tb)? Crossing(Edge a, Edge b, double tolerance)
        {
            var p = a.Vertices[0].Position;
            var q = b.Vertices[0].Position;
            var d1 = EdgeAlgorithms.Direction(a);
            var d2 = EdgeAlgorithms.Direction(b);
            var r = p - q;
            double a11 = SimVector3D.DotProduct(d1, d1), a22 = SimVector3D.DotProduct(d2, d2), a12 = SimVector3D.DotProduct(d1, d2);
            double denominator = a11 * a22 - a12 * a12;
            if (denominator < 1e-12 * a11 * a22)
                return null; //parallel
            double c = SimVector3D.DotProduct(d1, r), f = SimVector3D.DotProduct(d2, r);
            double ta = (a12 * f - c * a22) / denominator;
            double tb = (a11 * f - a12 * c) / denominator;
            double la = Math.Sqrt(a11), lb = Math.Sqrt(a22);
            if (ta * la <= tolerance || (1 - ta) * la <= tolerance || tb * lb <= tolerance || (1 - tb) * lb <= tolerance)
                return null;
            var pa = p + d1 * ta;
            var pb = q + d2 * tb;
            if ((pa - pb).Length > tolerance)
                return null;
            return (new SimPoint3D((pa.X + pb.X) / 2, (pa.Y + pb.Y) / 2, (pa.Z + pb.Z) / 2), ta, tb);
        }

        /// <summary>
        /// Replaces an edge by the parts between the given vertices (ordered from the first to the second vertex of the edge).
        /// Containers use the parts instead of the edge
        /// </summary>
        /// <param name="edge">The edge</param>
        /// <param name="vertices">The split vertices</param>
        /// <returns>The parts in the order from the first to the second vertex of the edge</returns>
        internal static List<Edge> SplitEdgeAt(Edge edge, List<Vertex> vertices)
        {
            var chain = new List<Vertex> { edge.Vertices[0] };
            chain.AddRange(vertices);
            chain.Add(edge.Vertices[1]);
            var parts = new List<Edge>();
            for (int i = 0; i < chain.Count - 1; i++)
                parts.Add(new Edge(edge.Layer, edge.Name, new Vertex[] { chain[i], chain[i + 1] }) { Color = new DerivedColor(edge.Color) });

            foreach (var pedge in edge.PEdges.ToList())
            {
                var container = pedge.Parent;
                int index = container.Edges.IndexOf(pedge);
                var ordered = pedge.Orientation == GeometricOrientation.Backward ? Enumerable.Reverse(parts).ToList() : parts;
                container.Edges.RemoveAt(index);
                for (int i = 0; i < ordered.Count; i++)
                    container.Edges.Insert(index + i, new PEdge(ordered[i], GeometricOrientation.Undefined, container));
            }
            edge.RemoveFromModel();
            return parts;
        }

        #endregion

        #region Faces

        private static string LoopKey(EdgeLoop loop)
        {
            return string.Join(",", loop.Edges.Select(x => x.Edge.Id).OrderBy(x => x));
        }

        private static string FaceKey(Face face)
        {
            return LoopKey(face.Boundary) + "|" + string.Join("|", face.Holes.Select(LoopKey).OrderBy(x => x));
        }

        /// <summary>
        /// Merges faces with the same boundary and holes (by edges). Volumes use the remaining face instead
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="faceGrid">The face grid (rebuilt)</param>
        /// <param name="tracker">Records the merges</param>
        /// <param name="info">Progress and cancellation, may be null</param>
        /// <returns>The number of removed faces</returns>
        public static int RemoveDuplicateFaces(GeometryModelData model, ref AABBGrid faceGrid, MergeTracker<Face> tracker, BackgroundAlgorithmInfo info)
        {
            int count = 0;
            foreach (var group in model.Faces.GroupBy(FaceKey).Where(g => g.Count() > 1).Select(g => g.ToList()).ToList())
            {
                if (info != null && info.CancellationPending)
                    break;
                var target = group[0];
                foreach (var other in group.Skip(1))
                {
                    foreach (var pface in other.PFaces.ToList())
                    {
                        var volume = pface.Volume;
                        if (volume.Faces.Any(x => x.Face == target))
                            volume.Faces.Remove(pface);
                        else
                            volume.Faces[volume.Faces.IndexOf(pface)] = new PFace(target, volume, GeometricOrientation.Undefined);
                    }
                    RemoveFace(other);
                    tracker?.AddMerge(target, other);
                    count++;
                }
            }
            foreach (var volume in model.Volumes)
                volume.UpdateOrientations();
            faceGrid = new AABBGrid(model.Faces, 0);
            return count;
        }

        /// <summary>
        /// Removes faces whose area is below the tolerance (or which have less than three corners)
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="areaTolerance">The area below which a face is degenerated</param>
        /// <param name="faceGrid">The face grid (rebuilt)</param>
        /// <param name="info">Progress and cancellation, may be null</param>
        /// <returns>The number of removed faces</returns>
        public static int RemoveDegeneratedFaces(GeometryModelData model, double areaTolerance, ref AABBGrid faceGrid, BackgroundAlgorithmInfo info)
        {
            int count = 0;
            foreach (var face in model.Faces.ToList())
            {
                if (info != null && info.CancellationPending)
                    break;
                if (face.Boundary.GetVertices().Distinct().Count() < 3 || FaceAlgorithms.Area(face) < areaTolerance)
                {
                    foreach (var pface in face.PFaces.ToList())
                        pface.Volume.Faces.Remove(pface);
                    RemoveFace(face);
                    count++;
                }
            }
            faceGrid = new AABBGrid(model.Faces, 0);
            return count;
        }

        /// <summary>
        /// Removes a face and its loops when no other face uses them
        /// </summary>
        private static void RemoveFace(Face face)
        {
            face.RemoveFromModel();
            foreach (var loop in face.Holes.Prepend(face.Boundary))
                if (loop.Faces.Count == 0)
                    loop.RemoveFromModel();
        }

        /// <summary>
        /// Merges edge loops which are used as holes and consist of the same edges
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="info">Progress and cancellation, may be null</param>
        /// <returns>The number of removed loops</returns>
        public static int RemoveDuplicateHoleLoops(GeometryModelData model, BackgroundAlgorithmInfo info)
        {
            int count = 0;
            var holeLoops = model.Faces.SelectMany(f => f.Holes).Distinct().ToList();
            foreach (var group in holeLoops.GroupBy(LoopKey).Where(g => g.Count() > 1).Select(g => g.ToList()).ToList())
            {
                var target = group[0];
                foreach (var other in group.Skip(1))
                {
                    foreach (var face in other.Faces.ToList())
                    {
                        if (face.Boundary == other)
                            continue;
                        int index = face.Holes.IndexOf(other);
                        if (face.Holes.Contains(target))
                            face.Holes.RemoveAt(index);
                        else
                            face.Holes[index] = target;
                    }
                    if (other.Faces.Count == 0)
                    {
                        other.RemoveFromModel();
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Removes holes of faces which consist of the same edges as the boundary or as another hole of the same face
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="info">Progress and cancellation, may be null</param>
        /// <returns>The number of removed holes</returns>
        public static int RemoveDuplicateHoles(GeometryModelData model, BackgroundAlgorithmInfo info)
        {
            int count = 0;
            foreach (var face in model.Faces.ToList())
            {
                HashSet<string> keys = new HashSet<string> { LoopKey(face.Boundary) };
                foreach (var hole in face.Holes.ToList())
                {
                    if (!keys.Add(LoopKey(hole)))
                    {
                        face.Holes.Remove(hole);
                        if (hole.Faces.Count == 0)
                            hole.RemoveFromModel();
                        count++;
                    }
                }
            }
            return count;
        }

        #endregion

        #region Volumes

        /// <summary>
        /// Merges volumes which consist of the same faces
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="volumeGrid">The volume grid (rebuilt)</param>
        /// <param name="tracker">Records the merges</param>
        /// <param name="info">Progress and cancellation, may be null</param>
        /// <returns>The number of removed volumes</returns>
        public static int RemoveDuplicateVolumes(GeometryModelData model, ref AABBGrid volumeGrid, MergeTracker<Volume> tracker, BackgroundAlgorithmInfo info)
        {
            int count = 0;
            foreach (var group in model.Volumes.GroupBy(v => string.Join(",", v.Faces.Select(x => x.Face.Id).OrderBy(x => x)))
                .Where(g => g.Count() > 1).Select(g => g.ToList()).ToList())
            {
                foreach (var other in group.Skip(1))
                {
                    other.RemoveFromModel();
                    tracker?.AddMerge(group[0], other);
                    count++;
                }
            }
            volumeGrid = new AABBGrid(model.Volumes, 0);
            return count;
        }

        #endregion

        /// <summary>
        /// Removes the (root) layer with the given name when it contains no geometry and no layers
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="errorLayerName">The name of the layer</param>
        public static void RemoveErrorLayerIfEmpty(GeometryModelData model, string errorLayerName)
        {
            var layer = model.Layers.FirstOrDefault(x => x.Name == errorLayerName);
            if (layer != null && layer.Elements.Count == 0 && layer.Layers.Count == 0)
                model.Layers.Remove(layer);
        }
    }
}
