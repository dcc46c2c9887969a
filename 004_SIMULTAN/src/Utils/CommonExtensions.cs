using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;

namespace SIMULTAN.Utils
{
    /// <summary>
    /// General extension methods
    /// </summary>
    public static class CommonExtensions
    {
        /// <summary>
        /// Returns True when the value lies between min and max (both included)
        /// </summary>
        /// <typeparam name="T">Type of the value</typeparam>
        /// <param name="value">The value</param>
        /// <param name="min">The lower bound</param>
        /// <param name="max">The upper bound</param>
        /// <returns>True when min &lt;= value &lt;= max</returns>
        public static bool InRange<T>(this T value, T min, T max) where T : IComparable<T>
        {
            return value.CompareTo(min) >= 0 && value.CompareTo(max) <= 0;
        }

        /// <summary>
        /// Returns the mean of the points selected from the items (the mean of each coordinate)
        /// </summary>
        /// <typeparam name="T">Type of the items</typeparam>
        /// <param name="source">The items</param>
        /// <param name="selector">Returns the point of an item</param>
        /// <returns>The mean point</returns>
        /// <exception cref="InvalidOperationException">When there are no items</exception>
        public static SimPoint3D Average<T>(this IEnumerable<T> source, Func<T, SimPoint3D> selector)
        {
            double x = 0, y = 0, z = 0;
            int count = 0;
            foreach (var item in source)
            {
                var point = selector(item);
                x += point.X;
                y += point.Y;
                z += point.Z;
                count++;
            }

            if (count == 0)
                throw new InvalidOperationException("The sequence contains no elements");
            return new SimPoint3D(x / count, y / count, z / count);
        }

        /// <summary>
        /// Returns True when two vectors point along the same line (in the same or in opposite direction).
        /// The vectors are compared by the sine of the angle between them
        /// </summary>
        /// <param name="vector">The first vector</param>
        /// <param name="other">The second vector</param>
        /// <param name="tolerance">The largest sine of the angle that counts as collinear</param>
        /// <returns>True when the vectors are collinear</returns>
        public static bool IsCollinear(this SimVector3D vector, SimVector3D other, double tolerance)
        {
            vector.Normalize();
            other.Normalize();
            return SimVector3D.CrossProduct(vector, other).Length <= tolerance;
        }

        /// <summary>
        /// Returns the matrix that maps the local coordinate system given by three axes and an origin to world coordinates:
        /// a point (x, y, z) is transformed to origin + x * xAxis + y * yAxis + z * zAxis
        /// </summary>
        /// <param name="xAxis">The X axis of the local coordinate system</param>
        /// <param name="yAxis">The Y axis of the local coordinate system</param>
        /// <param name="zAxis">The Z axis of the local coordinate system</param>
        /// <param name="origin">The origin of the local coordinate system</param>
        /// <returns>The matrix</returns>
        public static SimMatrix3D MatrixFromAxes(SimVector3D xAxis, SimVector3D yAxis, SimVector3D zAxis, SimPoint3D origin)
        {
            return new SimMatrix3D(
                xAxis.X, xAxis.Y, xAxis.Z, 0,
                yAxis.X, yAxis.Y, yAxis.Z, 0,
                zAxis.X, zAxis.Y, zAxis.Z, 0,
                origin.X, origin.Y, origin.Z, 1);
        }

        /// <summary>
        /// Returns a version that holds only the first fieldCount parts of the version (missing parts count as 0),
        /// so that versions with a different number of parts can be compared
        /// </summary>
        /// <param name="version">The version</param>
        /// <param name="fieldCount">The number of parts to keep (2 to 4)</param>
        /// <returns>A new version with fieldCount parts</returns>
        public static Version GetVersion(this Version version, int fieldCount)
        {
            switch (fieldCount)
            {
                case 2:
                    return new Version(version.Major, version.Minor);
                case 3:
                    return new Version(version.Major, version.Minor, Math.Max(version.Build, 0));
                case 4:
                    return new Version(version.Major, version.Minor, Math.Max(version.Build, 0), Math.Max(version.Revision, 0));
                default:
                    throw new ArgumentOutOfRangeException(nameof(fieldCount));
            }
        }
    }
}
