using SIMULTAN.Data.SimMath;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// General geometric calculations
    /// </summary>
    public static class GeometryAlgorithms
    {
        /// <summary>
        /// Returns the point on an (infinite) line which is closest to a point
        /// </summary>
        /// <param name="point">The point</param>
        /// <param name="linePoint">A point on the line</param>
        /// <param name="lineDirection">The direction of the line (does not have to be normalized)</param>
        /// <returns>The closest point on the line and its parameter t (point = linePoint + t * lineDirection)</returns>
        public static (SimPoint3D pt, double t) ClosestPointOnLine(SimPoint3D point, SimPoint3D linePoint, SimVector3D lineDirection)
        {
            double lengthSquared = lineDirection.LengthSquared;
            if (lengthSquared == 0)
                return (linePoint, 0);
            double t = SimVector3D.DotProduct(point - linePoint, lineDirection) / lengthSquared;
            return (linePoint + lineDirection * t, t);
        }
    }
}
