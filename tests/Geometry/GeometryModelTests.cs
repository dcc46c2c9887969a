/*
 * Works on the box built by GeometryTestModels.Box, which spans the origin to (sx, sy, sz) with y
 * up. The tests check the box's measures, the batching of change events, removal with undo, and
 * edge splitting with undo. Structural changes end with GeometryModelAlgorithms.CheckConsistency
 * over the whole model.
 */
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace SIMULTAN.Tests.Geometry
{
    public class GeometryModelTests
    {
        [Fact]
        public void BoxVolumeHasItsAreaVolumeAndHeight()
        {
            var (model, _, volume) = GeometryTestModels.Box(2, 3, 4);

            Assert.Equal(8, model.Geometry.Vertices.Count);
            Assert.Equal(12, model.Geometry.Edges.Count);
            Assert.True(volume.IsConsistentOriented);
            // 2 * 3 * 4 = 24.
            Assert.Equal(24, VolumeAlgorithms.Volume(volume), 6);
            // All three values equal sy = 3 for an axis aligned box.
            Assert.Equal((3.0, 3.0, 3.0), VolumeAlgorithms.Height(volume));
            // The floor spans sx by sz, 2 * 4 = 8, and all three area values agree for this box.
            Assert.Equal((8.0, 8.0, 8.0), VolumeAlgorithms.AreaBruttoNetto(volume));
            // 2 * (2 + 4) = 12.
            Assert.Equal(12, VolumeAlgorithms.FloorPerimeter(volume), 6);
            // The box spans y from 0 to sy = 3.
            Assert.Equal((0.0, 3.0), VolumeAlgorithms.Elevation(volume));
            Assert.Empty(VolumeAlgorithms.FindUnclosedEdges(volume));

            //Every face normal points out of the box
            foreach (var pf in volume.Faces)
            {
                // A PFace with the other orientation uses the face from its back, so its outward
                // direction is the negated face normal.
                var outward = pf.Orientation == GeometricOrientation.Forward ? pf.Face.Normal : -pf.Face.Normal;
                // A positive dot product with the vector from the box center to the face center
                // means the normal points away from the box.
                Assert.True(SimVector3D.DotProduct(outward, pf.Face.Center() - volume.Center()) > 0);
            }
            // IsFloorOrCeiling accepts both horizontal faces, and the Y == 0 test keeps only the
            // bottom one.
            var floor = volume.Faces.Single(pf => FaceAlgorithms.IsFloorOrCeiling(pf.Face) && pf.Face.Center().Y == 0).Face;
            Assert.Equal(8, FaceAlgorithms.Area(floor), 6);
            Assert.Equal((0.0, 0.0), FaceAlgorithms.HeightMinMax(floor));
        }

        [Fact]
        public void MovingAVertexInABatchReportsAllChangedGeometryOnce()
        {
            var (model, _, volume) = GeometryTestModels.Box(1, 1, 1);
            var changes = new List<IEnumerable<BaseGeometry>>();
            int finished = 0;
            model.Geometry.GeometryChanged += (s, g) => changes.Add(g.ToList());
            model.Geometry.BatchOperationFinished += (s, e) => finished++;

            // While the batch is open, GeometryChanged must not fire, which the assertion below
            // checks. The changes are reported together when EndBatchOperation is called.
            model.Geometry.StartBatchOperation();
            // Lifting the four top vertices from y = 1 to y = 2 doubles the height of the unit
            // box, giving volume 2.
            foreach (var v in model.Geometry.Vertices.Where(x => x.Position.Y == 1))
                v.Position = new SimPoint3D(v.Position.X, 2, v.Position.Z);
            Assert.Empty(changes);
            model.Geometry.EndBatchOperation();

            Assert.Single(changes);
            // The volume is reported as changed even though only its vertices were moved.
            Assert.Contains(volume, changes[0]);
            Assert.Equal(1, finished);
            Assert.Equal(2, VolumeAlgorithms.Volume(volume), 6);
        }

        [Fact]
        public void RemovedGeometryIsUnlinkedAndUndoLinksItAgain()
        {
            var (model, _, volume) = GeometryTestModels.Box(1, 1, 1);
            var face = volume.Faces[0].Face;

            // Both the volume and one of its faces are removed. After Execute, the face's loop no
            // longer lists the face.
            var undo = new GeometryRemoveUndoItem(new BaseGeometry[] { volume, face }, model.Geometry);
            undo.Execute();
            Assert.DoesNotContain(face, model.Geometry.Faces);
            Assert.Empty(face.Boundary.Faces);

            undo.Undo();
            Assert.Contains(face, model.Geometry.Faces);
            // Undo must restore the PFace that links the face back to the volume.
            Assert.Same(volume, face.PFaces.Single().Volume);
            GeometryModelAlgorithms.CheckConsistency(model.Geometry);
        }

        [Fact]
        public void SplittingAnEdgeReplacesItInItsLoops()
        {
            var (model, _, volume) = GeometryTestModels.Box(2, 2, 2);
            // In AddBox the first edge built runs from v0 (0, 0, 0) to v1 (2, 0, 0). The faces
            // whose loops use it are collected through its PEdges.
            var edge = model.Geometry.Edges[0];
            var loops = edge.PEdges.Select(x => x.Parent).ToList();

            // The target (1, 0.5, 0) is off the edge, and the new vertex lands at (1, 0, 0), its
            // projection onto the edge from (0, 0, 0) to (2, 0, 0). The split is applied only when
            // the returned undo item is executed.
            var (vertex, edges, undo) = EdgeAlgorithms.SplitEdge(edge, new SimPoint3D(1, 0.5, 0));
            undo.Execute();

            Assert.Equal(new SimPoint3D(1, 0, 0), vertex.Position);
            Assert.DoesNotContain(edge, model.Geometry.Edges);
            foreach (var loop in loops)
            {
                // Each quad loop loses the old edge and gains its two halves, so it goes from 4
                // edges to 5.
                Assert.Equal(5, loop.Edges.Count);
                Assert.All(edges, e => Assert.Contains(loop, e.PEdges.Select(x => x.Parent)));
            }
            Assert.True(volume.IsConsistentOriented);
            Assert.Equal(8, VolumeAlgorithms.Volume(volume), 6);

            undo.Undo();
            Assert.Contains(edge, model.Geometry.Edges);
            Assert.All(loops, l => Assert.Equal(4, l.Edges.Count));
            GeometryModelAlgorithms.CheckConsistency(model.Geometry);
        }
    }
}
