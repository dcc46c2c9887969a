// Stand-in for HelixToolkit.SharpDX.Core: HitTestResult, LineHitTestResult, HitTestContext and the octree
// interface IOctreeBasic.
using SharpDX;
using System;
using System.Collections.Generic;

namespace HelixToolkit.SharpDX.Core
{
    /// <summary>
    /// One intersection of a ray with a geometry
    /// </summary>
    public class HitTestResult
    {
        /// <summary>
        /// Distance from the ray origin to the hit point
        /// </summary>
        public double Distance { get; set; }
        /// <summary>
        /// The hit point in world space
        /// </summary>
        public Vector3 PointHit { get; set; }
        /// <summary>
        /// The normal at the hit point
        /// </summary>
        public Vector3 NormalAtHit { get; set; }
        /// <summary>
        /// The model that was hit
        /// </summary>
        public object ModelHit { get; set; }
        /// <summary>
        /// Whether this result holds a hit
        /// </summary>
        public bool IsValid { get; set; }
        /// <summary>
        /// Additional data, the index of the hit element (vertex, line or triangle)
        /// </summary>
        public object Tag { get; set; }
        /// <summary>
        /// The indices of the hit triangle
        /// </summary>
        public Tuple<int, int, int> TriangleIndices { get; set; }
        /// <summary>
        /// The geometry that was hit
        /// </summary>
        public Geometry3D Geometry { get; set; }
    }

    /// <summary>
    /// One intersection of a ray with a line
    /// </summary>
    public class LineHitTestResult : HitTestResult
    {
        /// <summary>
        /// The shortest distance between the ray and the line
        /// </summary>
        public double RayToLineDistance { get; set; }
        /// <summary>
        /// Index of the hit line
        /// </summary>
        public int LineIndex { get; set; }
        /// <summary>
        /// Position of the closest point along the ray, in multiples of the ray direction
        /// </summary>
        public double RayHitPointScalar { get; set; }
        /// <summary>
        /// Position of the closest point along the line, from 0 at its start to 1 at its end
        /// </summary>
        public double LineHitPointScalar { get; set; }
    }

    /// <summary>
    /// A ray in world space together with the matrices of the view it was cast in
    /// </summary>
    public class HitTestContext
    {
        /// <summary>
        /// The render context holding the view, projection and viewport matrices
        /// </summary>
        public RenderContext RenderMatrices { get; }
        /// <summary>
        /// The ray in world space
        /// </summary>
        public Ray RayWS { get; }

        /// <summary>
        /// Creates a new hit test context
        /// </summary>
        /// <param name="renderMatrices">The render context holding the matrices</param>
        /// <param name="rayWS">The ray in world space</param>
        public HitTestContext(RenderContext renderMatrices, ref Ray rayWS)
        {
            this.RenderMatrices = renderMatrices;
            this.RayWS = rayWS;
        }
    }

    /// <summary>
    /// An octree over a geometry that speeds up hit tests
    /// </summary>
    public interface IOctreeBasic
    {
        /// <summary>
        /// Adds the intersections of the ray of the context with the geometry to <paramref name="hits"/>
        /// </summary>
        bool HitTest(HitTestContext context, object model, Geometry3D geometry, Matrix modelMatrix, ref List<HitTestResult> hits);
    }
}
