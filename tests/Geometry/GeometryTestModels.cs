using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Tests.Geometry
{
    /// <summary>
    /// Builds small geometry models for the tests
    /// </summary>
    internal static class GeometryTestModels
    {
        /// <summary>
        /// Creates a model with one layer and an axis aligned box volume (y is up) from origin to (sx, sy, sz)
        /// </summary>
        public static (GeometryModel model, Layer layer, Volume volume) Box(double sx, double sy, double sz)
        {
            var data = new GeometryModelData();
            var layer = new Layer(data, "0");
            data.Layers.Add(layer);
            var model = new GeometryModel("box", null, OperationPermission.None, data);
            var volume = AddBox(layer, new SimPoint3D(0, 0, 0), sx, sy, sz);
            return (model, layer, volume);
        }

        /// <summary>
        /// Adds an axis aligned box volume to the layer
        /// </summary>
        public static Volume AddBox(Layer layer, SimPoint3D origin, double sx, double sy, double sz)
        {
            var v = new Vertex[8];
            for (int i = 0; i < 8; i++)
                v[i] = new Vertex(layer, "v" + i, new SimPoint3D(origin.X + ((i & 1) != 0 ? sx : 0), origin.Y + ((i & 2) != 0 ? sy : 0),
                    origin.Z + ((i & 4) != 0 ? sz : 0)));

            var edges = new Dictionary<(int, int), Edge>();
            Edge GetEdge(int a, int b)
            {
                var key = a < b ? (a, b) : (b, a);
                if (!edges.TryGetValue(key, out var e))
                {
                    e = new Edge(layer, "e", new Vertex[] { v[key.Item1], v[key.Item2] });
                    edges.Add(key, e);
                }
                return e;
            }

            int[][] quads = { new[] { 0, 1, 3, 2 }, new[] { 4, 5, 7, 6 }, new[] { 0, 1, 5, 4 }, new[] { 2, 3, 7, 6 }, new[] { 0, 2, 6, 4 }, new[] { 1, 3, 7, 5 } };
            var faces = quads.Select((q, i) => new Face(layer, "f" + i,
                new EdgeLoop(layer, "l" + i, Enumerable.Range(0, 4).Select(k => GetEdge(q[k], q[(k + 1) % 4]))))).ToList();
            return new Volume(layer, "box", faces);
        }
    }
}
