using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Creates simple shapes out of vertices, edges and faces
    /// </summary>
    public static class ShapeGenerator
    {
        /// <summary>
        /// Creates a rectangular face with a rectangular hole of half its size in its middle. The face is centered at the
        /// origin and starts in the XY plane (normal +Z, width along X, height along Y). It is then inclined by
        /// <paramref name="incline"/> around the X axis and turned by <paramref name="orientation"/> around the up axis (Y)
        /// </summary>
        /// <param name="layer">The layer the geometry is added to</param>
        /// <param name="size">The width and height of the face</param>
        /// <param name="orientation">The rotation around the Y axis in radians</param>
        /// <param name="incline">The rotation around the X axis in radians</param>
        /// <returns>The face (added to the model of the layer)</returns>
        public static Face GenerateFaceWithHole(Layer layer, SimSize size, double orientation, double incline)
        {
            if (layer == null)
                throw new ArgumentNullException(nameof(layer));

            var transform = SimMatrix3D.Identity;
            transform.Rotate(new SimQuaternion(new SimVector3D(1, 0, 0), incline * 180.0 / Math.PI));
            transform.Rotate(new SimQuaternion(new SimVector3D(0, 1, 0), orientation * 180.0 / Math.PI));

            var boundary = CreateRectangle(layer, size.Width / 2.0, size.Height / 2.0, transform);
            var hole = CreateRectangle(layer, size.Width / 4.0, size.Height / 4.0, transform);
            return new Face(layer, "Face", boundary, GeometricOrientation.Forward, new EdgeLoop[] { hole });
        }

        private static EdgeLoop CreateRectangle(Layer layer, double halfWidth, double halfHeight, SimMatrix3D transform)
        {
            var vertices = new SimPoint3D[]
            {
                new SimPoint3D(-halfWidth, -halfHeight, 0),
                new SimPoint3D(halfWidth, -halfHeight, 0),
                new SimPoint3D(halfWidth, halfHeight, 0),
                new SimPoint3D(-halfWidth, halfHeight, 0),
            }.Select(x => new Vertex(layer, "Vertex", transform.Transform(x))).ToList();

            var edges = new List<Edge>();
            for (int i = 0; i < vertices.Count; i++)
                edges.Add(new Edge(layer, "Edge", new Vertex[] { vertices[i], vertices[(i + 1) % vertices.Count] }));
            return new EdgeLoop(layer, "EdgeLoop", edges);
        }
    }
}
