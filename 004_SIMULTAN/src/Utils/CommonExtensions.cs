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
        /// Limits a value to the range from min to max
        /// </summary>
        /// <typeparam name="T">Type of the value</typeparam>
        /// <param name="value">The value</param>
        /// <param name="min">The lower bound</param>
        /// <param name="max">The upper bound</param>
        /// <returns>min when the value is smaller than min, max when it is larger than max, otherwise the value</returns>
        public static T Clamp<T>(this T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0)
                return min;
            if (value.CompareTo(max) > 0)
                return max;
            return value;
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
    }
}
