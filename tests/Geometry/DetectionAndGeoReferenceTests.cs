/*
 * Checks two geometry services. Face detection over edges in the plane y = 0 must turn each closed
 * region into exactly one face and must leave open edges alone. The Vincenty direct and inverse
 * solutions must undo each other, and a list of geo reference points passes validation only while
 * its local distances agree with its geographic ones.
 */
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace SIMULTAN.Tests.Geometry
{
    public class DetectionAndGeoReferenceTests
    {
        [Fact]
        public void EnclosedAreasOfHorizontalEdgesBecomeFacesOnce()
        {
            var data = new GeometryModelData();
            var layer = new Layer(data, "0");
            data.Layers.Add(layer);
            //Two squares sharing an edge, plus a dangling edge
            var v = new[] { (0, 0), (1, 0), (2, 0), (0, 1), (1, 1), (2, 1), (3, 1) }.Select(p => new Vertex(layer, "", new SimPoint3D(p.Item1, 0, p.Item2))).ToArray();
            Edge E(int a, int b) => new Edge(layer, "", new[] { v[a], v[b] });
            // The three vertical edges 0-3, 1-4 and 2-5, with the four horizontal ones, bound two
            // unit squares. Edge 5-6 dangles and encloses nothing.
            var edges = new List<Edge> { E(0, 1), E(1, 2), E(3, 4), E(4, 5), E(0, 3), E(1, 4), E(2, 5), E(5, 6) };

            var created = DetectionAlgorithms.DetectXZFaces(data, edges, 0.001);

            Assert.Equal(2, created.OfType<Face>().Count());
            Assert.All(data.Faces, f => Assert.Equal(1, FaceAlgorithms.Area(f), 6));
            // A second run over the same edges must create nothing, so regions that already have a
            // face do not get a second one.
            Assert.Empty(DetectionAlgorithms.DetectXZFaces(data, edges, 0.001));
        }

        [Fact]
        public void VincentyDirectAndIndirectAgree()
        {
            var vienna = new SimPoint3D(16.3738, 48.2082, 0);

            // The bearing is 90 (east) and the distance 1000. In these points X holds the
            // longitude and Y the latitude.
            var (point, _) = GeoReferenceAlgorithms.VincentyDirect(vienna, 90, 1000);
            var (distance, bearing, _) = GeoReferenceAlgorithms.VincentyIndirect(vienna, point);

            Assert.Equal(1000, distance, 3);
            Assert.Equal(90, bearing, 3);
            Assert.Equal(vienna.Y, point.Y, 3);

            // Local x = 1000 is paired with the point 1000 east, and local z = 1000 with the point
            // 1000 at bearing 0, so local and geographic distances agree.
            var references = new List<GeoRefPoint> { new GeoRefPoint(new SimPoint3D(0, 0, 0), vienna), new GeoRefPoint(new SimPoint3D(1000, 0, 0), point),
                new GeoRefPoint(new SimPoint3D(0, 0, 1000), GeoReferenceAlgorithms.VincentyDirect(vienna, 0, 1000).Point) };
            Assert.True(references.ValidateGeoReferences());
            // Local x = 5000 is paired with the same point that lies 1000 away, so the distances
            // contradict each other and validation must fail.
            references.Add(new GeoRefPoint(new SimPoint3D(5000, 0, 0), point));
            Assert.False(references.ValidateGeoReferences());
        }
    }
}
