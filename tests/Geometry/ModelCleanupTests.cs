/*
 * Runs cleanup algorithms on small models. Two touching boxes must end up sharing vertices, edges
 * and one face. Two crossing edges must be split at their crossing, and a face must be split along
 * an edge laid across it. Each spatial grid starts as null and is passed by reference, and
 * trackers record which geometry was merged or replaced so the tests can inspect it.
 */
using System;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using System.Linq;
using Xunit;

namespace SIMULTAN.Tests.Geometry
{
    public class ModelCleanupTests
    {
        [Fact]
        public void TouchingBoxesShareVerticesEdgesAndFacesAfterCleanup()
        {
            var (model, layer, first) = GeometryTestModels.Box(1, 1, 1);
            // The gap of 0.0005 is below the tolerance of 0.001 used below, so the four vertices
            // at x = 1.0005 count as duplicates of the first box's four at x = 1.
            var second = GeometryTestModels.AddBox(layer, new SimPoint3D(1.0005, 0, 0), 1, 1, 1);
            var data = model.Geometry;
            AABBGrid vertexGrid = null, edgeGrid = null, faceGrid = null;
            var vertexTracker = new ModelCleanupAlgorithms.MergeTracker<Vertex>();
            var edgeTracker = new ModelCleanupAlgorithms.MergeTracker<Edge>();
            var faceTracker = new ModelCleanupAlgorithms.MergeTracker<Face>();

            // The same edgeGrid variable is passed by reference to both the vertex step and the
            // edge step. Merging the 4 vertices makes the 4 edges of the touching square
            // duplicates, and then the 2 faces on that square duplicates, giving 4, 4 and 1.
            Assert.Equal(4, ModelCleanupAlgorithms.RemoveDuplicateVertices(data, 0.001, ref vertexGrid, ref edgeGrid, vertexTracker, null));
            Assert.Equal(4, ModelCleanupAlgorithms.RemoveDuplicateEdges(data, ref edgeGrid, edgeTracker, null));
            Assert.Equal(1, ModelCleanupAlgorithms.RemoveDuplicateFaces(data, ref faceGrid, faceTracker, null));

            // 16 - 4 = 12 vertices, 24 - 4 = 20 edges and 12 - 1 = 11 faces.
            Assert.Equal((12, 20, 11), (data.Vertices.Count, data.Edges.Count, data.Faces.Count));
            var shared = first.Faces.Select(x => x.Face).Intersect(second.Faces.Select(x => x.Face)).Single();
            Assert.Equal(2, shared.PFaces.Count);
            // The shared face points outward for one box and inward for the other, so the two
            // PFaces must use it with opposite orientations.
            Assert.NotEqual(shared.PFaces[0].Orientation, shared.PFaces[1].Orientation);
            Assert.True(first.IsConsistentOriented && second.IsConsistentOriented);
            Assert.Equal(4, vertexTracker.AsList().Sum(x => x.merged.Count));
            Assert.Contains(faceTracker.AsList(), x => x.target == shared);
            GeometryModelAlgorithms.CheckConsistency(data);
        }

        [Fact]
        public void CrossingEdgesAreSplitAtTheCrossing()
        {
            var data = new GeometryModelData();
            var l = new Layer(data, "0");
            data.Layers.Add(l);
            Vertex V(double x, double z) => new Vertex(l, "", new SimPoint3D(x, 0, z));
            // a and b are the two diagonals of the 2 by 2 square and cross at (1, 0, 1).
            var a = new Edge(l, "a", new[] { V(0, 0), V(2, 2) });
            var b = new Edge(l, "b", new[] { V(0, 2), V(2, 0) });
            // The polyline over a checks that users of a split edge are updated with its pieces.
            var line = new Polyline(l, "p", new[] { a });
            AABBGrid edgeGrid = null;
            var replacements = new ModelCleanupAlgorithms.ReplacementTracker<Edge>();

            Assert.Equal(1, ModelCleanupAlgorithms.SplitEdgeEdgeIntersections(data, 0.001, ref edgeGrid, replacements, null));

            // Each of the two edges is split in two at the crossing, giving 4 edges.
            Assert.Equal(4, data.Edges.Count);
            Assert.Contains(data.Vertices, v => v.Position == new SimPoint3D(1, 0, 1));
            Assert.Equal(2, replacements.GetReplacements().Single(x => x.original == a).replacements.Count);
            Assert.Equal(new[] { new SimPoint3D(0, 0, 0), new SimPoint3D(1, 0, 1), new SimPoint3D(2, 0, 2) },
                line.GetVertices().Select(x => x.Position));
        }

        [Fact]
        public void FaceIsSplitAlongAnEdgeAcrossIt()
        {
            var (model, layer, volume) = GeometryTestModels.Box(2, 2, 2);
            var floor = volume.Faces.Single(x => x.Face.Center().Y == 0).Face;
            var corners = floor.Boundary.GetVertices();
            // Corners 0 and 2 of the loop are opposite, so this edge is a diagonal across the 2 by
            // 2 floor.
            new Edge(layer, "cut", new[] { corners[0], corners[2] });
            AABBGrid vertexGrid = null, faceGrid = null;
            var replacements = new ModelCleanupAlgorithms.ReplacementTracker<Face>();

            var result = ModelCleanupAlgorithms.SplitFaces(model.Geometry, 0.001, ref vertexGrid, ref faceGrid, "errors", "{0} {1}", replacements, null);

            Assert.True(result.success);
            Assert.Null(result.warningGeometry);
            var parts = replacements.GetReplacements().Single(x => x.original == floor).replacements;
            // The floor's area of 4 is split into two triangles of area 2. The areas are rounded
            // so that floating point noise does not fail the comparison.
            Assert.Equal(new[] { 2.0, 2.0 }, parts.Select(FaceAlgorithms.Area).Select(a => Math.Round(a, 6)));
            Assert.DoesNotContain(floor, model.Geometry.Faces);
            // The volume had 6 faces. It loses the floor and gains its two parts, giving 7.
            Assert.Equal(7, volume.Faces.Count);
            Assert.True(volume.IsConsistentOriented);
            Assert.Equal(8, VolumeAlgorithms.Volume(volume), 6);
        }
    }
}
