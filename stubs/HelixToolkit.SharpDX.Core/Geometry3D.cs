// Stand-in for HelixToolkit.SharpDX.Core: Geometry3D, MeshGeometry3D, LineGeometry3D, PointGeometry3D and the
// Triangle and Line structures. They hold the buffers they are given; nothing is uploaded to a GPU.
using SharpDX;
using System;
using System.Collections.Generic;

namespace HelixToolkit.SharpDX.Core
{
    /// <summary>
    /// The corners of one triangle of a mesh
    /// </summary>
    public struct Triangle
    {
        /// <summary>
        /// The first corner
        /// </summary>
        public Vector3 P0;
        /// <summary>
        /// The second corner
        /// </summary>
        public Vector3 P1;
        /// <summary>
        /// The third corner
        /// </summary>
        public Vector3 P2;
    }

    /// <summary>
    /// The end points of one line segment
    /// </summary>
    public struct Line
    {
        /// <summary>
        /// The start point
        /// </summary>
        public Vector3 P0;
        /// <summary>
        /// The end point
        /// </summary>
        public Vector3 P1;
    }

    /// <summary>
    /// Base class of all geometry buffers: positions, indices and vertex colors
    /// </summary>
    public abstract class Geometry3D
    {
        /// <summary>
        /// The vertex positions
        /// </summary>
        public Vector3Collection Positions { get; set; }
        /// <summary>
        /// The indices into <see cref="Positions"/>
        /// </summary>
        public IntCollection Indices { get; set; }
        /// <summary>
        /// The vertex colors
        /// </summary>
        public Color4Collection Colors { get; set; }

        /// <summary>
        /// The axis aligned bounding box of the positions, an empty box when there are none
        /// </summary>
        public BoundingBox Bound
        {
            get
            {
                if (Positions == null || Positions.Count == 0)
                    return new BoundingBox();
                return BoundingBox.FromPoints(Positions.ToArray());
            }
        }

        /// <summary>
        /// The octree used to speed up hit tests. The stand-in builds none, so this is always null.
        /// </summary>
        public IOctreeBasic Octree => null;
    }

    /// <summary>
    /// A triangle mesh
    /// </summary>
    public class MeshGeometry3D : Geometry3D
    {
        /// <summary>
        /// The vertex normals
        /// </summary>
        public Vector3Collection Normals { get; set; }
        /// <summary>
        /// The texture coordinates
        /// </summary>
        public Vector2Collection TextureCoordinates { get; set; }

        /// <summary>
        /// The triangles of the mesh, three consecutive indices each
        /// </summary>
        public IEnumerable<Triangle> Triangles
        {
            get
            {
                for (int i = 0; i + 2 < Indices.Count; i += 3)
                {
                    yield return new Triangle { P0 = Positions[Indices[i]], P1 = Positions[Indices[i + 1]], P2 = Positions[Indices[i + 2]] };
                }
            }
        }
    }

    /// <summary>
    /// A set of line segments
    /// </summary>
    public class LineGeometry3D : Geometry3D
    {
        /// <summary>
        /// The line segments, two consecutive indices each
        /// </summary>
        public IEnumerable<Line> Lines
        {
            get
            {
                for (int i = 0; i + 1 < Indices.Count; i += 2)
                {
                    yield return new Line { P0 = Positions[Indices[i]], P1 = Positions[Indices[i + 1]] };
                }
            }
        }

        /// <summary>
        /// Tests the ray of the context against all lines and adds the nearest line that passes within
        /// <paramref name="hitTestThickness"/> pixels of the ray on screen
        /// </summary>
        /// <param name="context">The hit test context holding the ray and the render matrices</param>
        /// <param name="modelMatrix">Model matrix of the geometry</param>
        /// <param name="hits">The list the hit is added to</param>
        /// <param name="originalSource">Source of the hit test, stored as <see cref="HitTestResult.ModelHit"/></param>
        /// <param name="hitTestThickness">Largest screen distance in pixels between ray and line</param>
        /// <returns>True when a line was hit</returns>
        public bool HitTest(HitTestContext context, Matrix modelMatrix, ref List<HitTestResult> hits, object originalSource, float hitTestThickness)
        {
            if (Positions == null || Positions.Count == 0 || Indices == null || Indices.Count == 0)
                return false;

            var rayWS = context.RayWS;
            var screenMatrix = context.RenderMatrices.ScreenViewProjectionMatrix;
            LineHitTestResult result = null;
            double nearestScreenDistance = double.MaxValue;
            int lineIndex = 0;

            foreach (var line in Lines)
            {
                var p0 = Vector3.TransformCoordinate(line.P0, modelMatrix);
                var p1 = Vector3.TransformCoordinate(line.P1, modelMatrix);
                var rayToLineDistance = LineBuilder.GetRayToLineDistance(rayWS, p0, p1, out Vector3 rayHitPoint, out Vector3 lineHitPoint,
                    out float rayHitPointScalar, out float lineHitPointScalar);

                var rayScreen = Vector3.TransformCoordinate(rayHitPoint, screenMatrix);
                var lineScreen = Vector3.TransformCoordinate(lineHitPoint, screenMatrix);
                double screenDistance = new Vector2(lineScreen.X - rayScreen.X, lineScreen.Y - rayScreen.Y).Length();

                if (screenDistance <= hitTestThickness && screenDistance < nearestScreenDistance)
                {
                    nearestScreenDistance = screenDistance;
                    result = new LineHitTestResult
                    {
                        PointHit = rayHitPoint,
                        NormalAtHit = rayHitPoint - lineHitPoint,
                        Distance = (rayWS.Position - rayHitPoint).Length(),
                        RayToLineDistance = rayToLineDistance,
                        ModelHit = originalSource,
                        IsValid = true,
                        Tag = lineIndex,
                        LineIndex = lineIndex,
                        TriangleIndices = new Tuple<int, int, int>(Indices[lineIndex * 2], Indices[lineIndex * 2 + 1], -1),
                        RayHitPointScalar = rayHitPointScalar,
                        LineHitPointScalar = lineHitPointScalar,
                        Geometry = this,
                    };
                }
                lineIndex++;
            }

            if (result == null)
                return false;
            hits.Add(result);
            return true;
        }
    }

    /// <summary>
    /// A set of points
    /// </summary>
    public class PointGeometry3D : Geometry3D
    {
    }
}
