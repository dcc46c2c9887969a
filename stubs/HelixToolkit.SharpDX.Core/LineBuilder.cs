// Stand-in for HelixToolkit.SharpDX.Core: LineBuilder, of which the project calls the distance between a ray and
// a line segment.
using SharpDX;

namespace HelixToolkit.SharpDX.Core
{
    /// <summary>
    /// Helpers for line geometry
    /// </summary>
    public static class LineBuilder
    {
        /// <summary>
        /// Finds the closest points between a ray and a line segment
        /// </summary>
        /// <param name="ray">The ray; points before its origin are not considered</param>
        /// <param name="t0">Start of the segment</param>
        /// <param name="t1">End of the segment</param>
        /// <param name="sp">The closest point on the ray</param>
        /// <param name="tp">The closest point on the segment</param>
        /// <param name="sc">Position of <paramref name="sp"/> along the ray, in multiples of the ray direction</param>
        /// <param name="tc">Position of <paramref name="tp"/> along the segment, from 0 at t0 to 1 at t1</param>
        /// <returns>The distance between <paramref name="sp"/> and <paramref name="tp"/></returns>
        public static float GetRayToLineDistance(Ray ray, Vector3 t0, Vector3 t1, out Vector3 sp, out Vector3 tp, out float sc, out float tc)
        {
            var u = ray.Direction;
            var v = t1 - t0;
            var w = ray.Position - t0;
            float a = Vector3.Dot(u, u);
            float b = Vector3.Dot(u, v);
            float c = Vector3.Dot(v, v);
            float d = Vector3.Dot(u, w);
            float e = Vector3.Dot(v, w);
            float denominator = a * c - b * b;

            float sNumerator, sDenominator = denominator;
            float tNumerator, tDenominator = denominator;

            if (denominator < 1e-8f)
            {
                // Ray and segment are parallel: take the ray origin and project it onto the segment
                sNumerator = 0;
                sDenominator = 1;
                tNumerator = e;
                tDenominator = c;
            }
            else
            {
                sNumerator = b * e - c * d;
                tNumerator = a * e - b * d;
                if (sNumerator < 0)
                {
                    // The closest point lies behind the ray origin
                    sNumerator = 0;
                    tNumerator = e;
                    tDenominator = c;
                }
            }

            if (tNumerator < 0)
            {
                // Clamp to the start of the segment
                tNumerator = 0;
                if (-d < 0)
                {
                    sNumerator = 0;
                }
                else
                {
                    sNumerator = -d;
                    sDenominator = a;
                }
            }
            else if (tNumerator > tDenominator)
            {
                // Clamp to the end of the segment
                tNumerator = tDenominator;
                if (-d + b < 0)
                {
                    sNumerator = 0;
                }
                else
                {
                    sNumerator = -d + b;
                    sDenominator = a;
                }
            }

            sc = System.Math.Abs(sNumerator) < 1e-8f ? 0 : sNumerator / sDenominator;
            tc = System.Math.Abs(tNumerator) < 1e-8f ? 0 : tNumerator / tDenominator;

            sp = ray.Position + sc * u;
            tp = t0 + tc * v;
            return (sp - tp).Length();
        }
    }
}
