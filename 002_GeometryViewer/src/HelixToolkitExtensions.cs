using HelixToolkit.SharpDX.Core;
using SharpDX;
using SharpDX.Direct3D11;
using System;
using System.Collections.Generic;
using static SIMULTAN.Utils.CommonExtensions;
using static SIMULTAN.Lang;
using static HelixToolkit.SharpDX.Core.LineBuilder;
using static HelixToolkit.SharpDX.Core.VectorExtensions;
using SIMULTAN.UI;
using static SIMULTAN.UI.Utils.SimMathUtils;
using SIMULTAN.Data.SimMath;


// EXTENSIONS FOR HELIX TOOLKIT

namespace GeometryViewer
{
    /// <summary>
    /// Contains extension methods for HelixToolkit and SharpDX classes
    /// </summary>
    public static class HelixToolkitExtensions
    {
        #region geometry

        /// <summary>
        /// HitTest for a <see cref="PointGeometry3D"/>. Searches for all intersections within <paramref name="hitThickness"/> of a ray. 
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <param name="context">The render context</param>
        /// <param name="modelMatrix">Model matrix of the geometry</param>
        /// <param name="rayWS">Ray in world space</param>
        /// <param name="hits">List of hits</param>
        /// <param name="originalSource">Source of hit test</param>
        /// <param name="hitThickness">Thickness of the ray to check against</param>
        /// <returns></returns>
        public static bool HitTestAllIntersections(this PointGeometry3D geometry, RenderContext context, Matrix modelMatrix, ref Ray rayWS, ref List<HitTestResult> hits, object originalSource, float hitThickness)
        {
            // Only geometry and hits are checked; context is dereferenced below without a check,
            // so a null context fails with a NullReferenceException rather than an
            // ArgumentNullException.
            if (geometry == null)
                throw new ArgumentNullException(string.Format(EXC_ARGUMENT_NULL, nameof(geometry)));
            if (hits == null)
                throw new ArgumentNullException(string.Format(EXC_ARGUMENT_NULL, nameof(hits)));

            // A geometry without positions yields no hits and leaves the list untouched.
            if (geometry.Positions == null)
                return false;

            // World-view-projection without the viewport step, so clip-space coordinates can be
            // tested against the frustum before mapping to pixels.
            var wvpMatrix = modelMatrix * context.ViewMatrix * context.ProjectionMatrix;
            var targetMatrix = context.ViewportMatrix;

            // Full chain from world space to screen pixels, used for the ray points below.
            var screenMatrix = context.ViewMatrix * context.ProjectionMatrix * targetMatrix;

            var rayEndWS = new Vector4(rayWS.Position + rayWS.Direction, 1.0f);
            var rayStartWS = new Vector4(rayWS.Position, 1.0f);

            Vector4.Transform(ref rayEndWS, ref screenMatrix, out rayEndWS);
            Vector4.Transform(ref rayStartWS, ref screenMatrix, out rayStartWS);
            // The ray's end point, one direction length past the origin, is used as the screen
            // reference; points are measured in pixels from where that end point lands.
            var rayStart = rayEndWS.ToVector3();
            // Thickness is compared against a screen distance, so it is in pixels, not world
            // units.
            var thicknessFix = hitThickness;

            // Running vertex index; it must advance for skipped and missed vertices alike so Tag
            // matches the position index in Positions.
            var h = 0;

            foreach (var v in geometry.Positions)
            {
                // Clip-space position; X and Y must lie in [-W, W] and Z in [0, W] to be visible,
                // matching a depth range of 0 to 1.
                var vertex4 = Vector4.Transform(new Vector4(v, 1.0f), wvpMatrix);

                //View Frustum
                if (!vertex4.X.InRange(-vertex4.W, vertex4.W) || !vertex4.Y.InRange(-vertex4.W, vertex4.W) ||
                    !vertex4.Z.InRange(0, vertex4.W))
                {
                    //Out of View Frustum            
                    h++;
                    // Vertices outside the view cannot be under the cursor, so they are skipped
                    // but still counted.
                    continue;
                }

                // Screen-space offset from the ray point; Z is included, so depth also adds to the
                // distance.
                var point = Vector4.Transform(vertex4, targetMatrix).ToVector3() - rayStart;
                var distance = point.Length();

                if (distance <= thicknessFix)
                {
                    {
                        var hitResult = new HitTestResult();
                        Vector3 pos = v;
                        // The hit point is reported in world space, so the vertex goes through the
                        // model matrix only.
                        Vector3.Transform(ref pos, ref modelMatrix, out Vector4 hitpoint4);
                        var hitPoint = hitpoint4.ToVector3();
                        // Distance is measured in world units from the ray origin, unlike the
                        // pixel distance used to accept the hit.
                        hitResult.Distance = (rayWS.Position - hitpoint4.ToVector3()).Length();
                        hitResult.PointHit = hitPoint;
                        hitResult.ModelHit = originalSource;
                        hitResult.IsValid = true;
                        hitResult.Tag = h;// Indicates the index of the Vertex selected
                        hits.Add(hitResult);
                    }
                }
                h++;
            }
            // Returns true if the list holds any hits, including ones added by earlier calls with
            // the same list.
            return hits.Count > 0;
        }

        /// <summary>
        /// HitTest for a MeshGeometry3D. Returns all intersections along the ray, not only the nearest one.
        /// </summary>
        /// <param name="geometry"></param>
        /// <param name="context"></param>
        /// <param name="modelMatrix"></param>
        /// <param name="rayWS"></param>
        /// <param name="hits"></param>
        /// <param name="originalSource"></param>
        /// <returns></returns>
        public static bool HitTestAllIntersections(this MeshGeometry3D geometry, RenderContext context, Matrix modelMatrix, ref Ray rayWS, ref List<HitTestResult> hits, object originalSource)
        {
            // No positions or no indices means no triangles; return before touching the octree or
            // bounds.
            if (geometry.Positions == null || geometry.Positions.Count == 0
                || geometry.Indices == null || geometry.Indices.Count == 0)
                return false;

            bool result = false;
            if (geometry.Octree != null)
            {
                // With an octree the search is handed to it; whether every intersection or only
                // the nearest is added depends on the octree.
                var hitTestContext = new HelixToolkit.SharpDX.Core.HitTestContext(context, ref rayWS);
                result = geometry.Octree.HitTest(hitTestContext, originalSource, geometry, modelMatrix, ref hits);
            }
            else
            {
                var insetModelInv = modelMatrix.Inverted();
                // Inverted() gives a zero matrix for a singular model matrix, for example a zero
                // scale; no local-space ray exists then.
                if (insetModelInv == Matrix.Zero)
                {
                    return false;
                }
                // transform ray into local space of the geometry ...
                var r = new Ray(
                    Vector3.TransformCoordinate(rayWS.Position, insetModelInv),
                    Vector3.TransformNormal(rayWS.Direction, insetModelInv));

                // test bounding box first ...
                var bound = geometry.Bound;
                // A cheap bounding-box rejection in local space before testing every triangle.
                if (r.Intersects(ref bound))
                {
                    // Offset into Indices; each triangle uses three consecutive entries, so
                    // triangle n starts at k = 3n.
                    int k = 0;
                    foreach (var triangle in geometry.Triangles)
                    {
                        var p0 = triangle.P0;
                        var p1 = triangle.P1;
                        var p2 = triangle.P2;

                        //Ray intersection
                        if (SharpDX.Collision.RayIntersectsTriangle(ref r, ref p0, ref p1, ref p2, out float d) && d > 0)
                        {
                            var hitResult = new HitTestResult();
                            hitResult.IsValid = true;
                            hitResult.ModelHit = originalSource;
                            // d is measured along the local ray, so the point is mapped back to
                            // world space before its distance is taken.
                            Vector3 pointWorld = Vector3.TransformCoordinate(r.Position + r.Direction * d, modelMatrix);
                            hitResult.PointHit = pointWorld;
                            hitResult.Distance = (rayWS.Position - pointWorld).Length();
                            Vector3 v0 = Vector3.TransformCoordinate(p0, modelMatrix);
                            Vector3 v1 = Vector3.TransformCoordinate(p1, modelMatrix);
                            Vector3 v2 = Vector3.TransformCoordinate(p2, modelMatrix);
                            // The normal comes from world-space corners so scaling and rotation in
                            // the model matrix are reflected; the winding order sets its sign.
                            var n = Vector3.Cross(v1 - v0, v2 - v0);
                            n.Normalize();
                            hitResult.NormalAtHit = n;
                            // Assumes Triangles yields triangles in the same order as Indices,
                            // three entries each, with no skipped triangles.
                            hitResult.TriangleIndices = new Tuple<int, int, int>(geometry.Indices[k], geometry.Indices[k + 1], geometry.Indices[k + 2]);
                            hitResult.Tag = k / 3;// Indicates the index of the Triangle selected
                            hitResult.Geometry = geometry;
                            result = true;
                            hits.Add(hitResult);
                        }
                        // Advances for every triangle, hit or not, so the index stays aligned.
                        k += 3;
                    }
                }
            }
            return result;
        }



        /// <summary>
        /// HitTest for a LineGeometry3D. Returns all intersections along the ray, not only the nearest one.
        /// </summary>
        /// <param name="geometry"></param>
        /// <param name="context"></param>
        /// <param name="modelMatrix"></param>
        /// <param name="rayWS"></param>
        /// <param name="hits"></param>
        /// <param name="originalSource"></param>
        /// <param name="hitTestThickness"></param>
        /// <returns></returns>
        public static bool HitTestAllIntersections(this LineGeometry3D geometry, RenderContext context, Matrix modelMatrix, ref Ray rayWS, ref List<HitTestResult> hits, object originalSource, float hitTestThickness)
        {
            // Same guard as for meshes: no indices means no line segments.
            if (geometry.Positions == null || geometry.Positions.Count == 0
                || geometry.Indices == null || geometry.Indices.Count == 0)
                return false;

            var i = 0;
            foreach (var line in geometry.Lines)
            {
                // Line ends are moved to world space because the ray is in world space.
                var p0 = Vector3.TransformCoordinate(line.P0, modelMatrix);
                var p1 = Vector3.TransformCoordinate(line.P1, modelMatrix);
                // Finds the closest points between the ray and the segment; the scalars give where
                // on each they lie.
                var d = GetRayToLineDistance(rayWS, p0, p1, out Vector3 rayHitPoint, out Vector3 lineHitPoint,
                    out float rayHitPointScalar, out float lineHitPointScalar);

                // The two closest points are projected to screen so thickness is tested in pixels,
                // independent of depth.
                var v = context.ScreenViewProjectionMatrix;
                Vector3.TransformCoordinate(ref rayHitPoint, ref v, out Vector3 b);
                Vector3.TransformCoordinate(ref lineHitPoint, ref v, out Vector3 d2);
                // Only X and Y are kept; depth is ignored for the screen distance.
                var screenOffset = new Vector2(d2.X - b.X, d2.Y - b.Y);
                if (screenOffset.Length() <= hitTestThickness)
                {
                    LineHitTestResult item = new LineHitTestResult
                    {
                        PointHit = rayHitPoint,
                        NormalAtHit = rayHitPoint - lineHitPoint,
                        Distance = (rayWS.Position - rayHitPoint).Length(),
                        RayToLineDistance = d,
                        ModelHit = originalSource,
                        IsValid = true,
                        Tag = i,// Indicates the index of the Line selected
                        LineIndex = i,
                        TriangleIndices = null,
                        RayHitPointScalar = rayHitPointScalar,
                        LineHitPointScalar = lineHitPointScalar,
                        Geometry = geometry
                    };
                    hits.Add(item);
                }

                // Counts every line so Tag and LineIndex match positions in Lines.
                i++;
            }
            return hits.Count > 0;
        }
        #endregion


        #region Vector3 extensions

        /// <summary>
        /// One tenth of float.MaxValue (3.4028235e+38), leaving headroom so later arithmetic on
        /// clamped values is less likely to overflow.
        /// </summary>
        private static readonly float FloatMaxValue = 3.4028235e+37f;

        /// <summary>
        /// Casts a <see cref="SimPoint3D"/> into a <see cref="Vector3"/>, replacing any infinity or NaN value with normal values (FloatMaxValue, FloatMaxValue, 0)
        /// </summary>
        /// <param name="point">The <see cref="SimPoint3D"/></param>
        /// <returns>A <see cref="Vector3"/> representation of the point</returns>
        public static Vector3 ToVector3NoInfOrNan(this SimPoint3D point)
        {
            var res = point.ToVector3();

            // Only positive overflow and +infinity are clamped; negative infinity becomes
            // +FloatMaxValue through IsInfinity, and large negative finite values pass unchanged.
            if (float.IsInfinity(res.X) || res.X > FloatMaxValue) res.X = FloatMaxValue;
            // NaN fails every comparison, so it needs its own check and is mapped to 0.
            if (float.IsNaN(res.X)) res.X = 0;
            if (float.IsInfinity(res.Y) || res.Y > FloatMaxValue) res.Y = FloatMaxValue;
            if (float.IsNaN(res.Y)) res.Y = 0;
            if (float.IsInfinity(res.Z) || res.Z > FloatMaxValue) res.Z = FloatMaxValue;
            if (float.IsNaN(res.Z)) res.Z = 0;
            return res;
        }

        #endregion
    }
}
