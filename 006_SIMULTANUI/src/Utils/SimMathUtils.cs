using SIMULTAN.Data.SimMath;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace SIMULTAN.UI.Utils
{
    /// <summary>
    /// Converts the math types of the core library (points, vectors, matrices, colors) to and from the types of WPF and
    /// SharpDX
    /// </summary>
    public static class SimMathUtils
    {
        #region 3D points and vectors

        /// <summary>
        /// Converts a point into a WPF point
        /// </summary>
        /// <param name="point">The point</param>
        /// <returns>The WPF point</returns>
        public static Point3D ToPoint3D(this SimPoint3D point)
        {
            return new Point3D(point.X, point.Y, point.Z);
        }
        /// <summary>
        /// Converts a vector into a WPF point (for example a size or angles kept as vector)
        /// </summary>
        /// <param name="vector">The vector</param>
        /// <returns>The WPF point</returns>
        public static Point3D ToPoint3D(this SimVector3D vector)
        {
            return new Point3D(vector.X, vector.Y, vector.Z);
        }
        /// <summary>
        /// Converts a WPF point into a point
        /// </summary>
        /// <param name="point">The WPF point</param>
        /// <returns>The point</returns>
        public static SimPoint3D ToSimPoint3D(this Point3D point)
        {
            return new SimPoint3D(point.X, point.Y, point.Z);
        }
        /// <summary>
        /// Converts a SharpDX vector into a point
        /// </summary>
        /// <param name="vector">The SharpDX vector</param>
        /// <returns>The point</returns>
        public static SimPoint3D ToSimPoint3D(this SharpDX.Vector3 vector)
        {
            return new SimPoint3D(vector.X, vector.Y, vector.Z);
        }
        /// <summary>
        /// Converts a vector into the point it points to from the origin
        /// </summary>
        /// <param name="vector">The vector</param>
        /// <returns>The point</returns>
        public static SimPoint3D ToSimPoint3D(this SimVector3D vector)
        {
            return (SimPoint3D)vector;
        }
        /// <summary>
        /// Converts a vector into a WPF vector
        /// </summary>
        /// <param name="vector">The vector</param>
        /// <returns>The WPF vector</returns>
        public static Vector3D ToVector3D(this SimVector3D vector)
        {
            return new Vector3D(vector.X, vector.Y, vector.Z);
        }
        /// <summary>
        /// Converts a WPF vector into a vector
        /// </summary>
        /// <param name="vector">The WPF vector</param>
        /// <returns>The vector</returns>
        public static SimVector3D ToSimVector3D(this Vector3D vector)
        {
            return new SimVector3D(vector.X, vector.Y, vector.Z);
        }
        /// <summary>
        /// Converts a WPF point into a vector (from the origin to the point)
        /// </summary>
        /// <param name="point">The WPF point</param>
        /// <returns>The vector</returns>
        public static SimVector3D ToSimVector3D(this Point3D point)
        {
            return new SimVector3D(point.X, point.Y, point.Z);
        }
        /// <summary>
        /// Converts a point into a vector (from the origin to the point)
        /// </summary>
        /// <param name="point">The point</param>
        /// <returns>The vector</returns>
        public static SimVector3D ToSimVector3D(this SimPoint3D point)
        {
            return (SimVector3D)point;
        }
        /// <summary>
        /// Converts a SharpDX vector into a vector
        /// </summary>
        /// <param name="vector">The SharpDX vector</param>
        /// <returns>The vector</returns>
        public static SimVector3D ToSimVector3D(this SharpDX.Vector3 vector)
        {
            return new SimVector3D(vector.X, vector.Y, vector.Z);
        }
        /// <summary>
        /// Converts a point into a SharpDX vector
        /// </summary>
        /// <param name="point">The point</param>
        /// <returns>The SharpDX vector</returns>
        public static SharpDX.Vector3 ToVector3(this SimPoint3D point)
        {
            return new SharpDX.Vector3((float)point.X, (float)point.Y, (float)point.Z);
        }
        /// <summary>
        /// Converts a vector into a SharpDX vector
        /// </summary>
        /// <param name="vector">The vector</param>
        /// <returns>The SharpDX vector</returns>
        public static SharpDX.Vector3 ToVector3(this SimVector3D vector)
        {
            return new SharpDX.Vector3((float)vector.X, (float)vector.Y, (float)vector.Z);
        }
        /// <summary>
        /// Converts a WPF point into a SharpDX vector
        /// </summary>
        /// <param name="point">The WPF point</param>
        /// <returns>The SharpDX vector</returns>
        public static SharpDX.Vector3 ToVector3(this Point3D point)
        {
            return new SharpDX.Vector3((float)point.X, (float)point.Y, (float)point.Z);
        }
        /// <summary>
        /// Converts a WPF vector into a SharpDX vector
        /// </summary>
        /// <param name="vector">The WPF vector</param>
        /// <returns>The SharpDX vector</returns>
        public static SharpDX.Vector3 ToVector3(this Vector3D vector)
        {
            return new SharpDX.Vector3((float)vector.X, (float)vector.Y, (float)vector.Z);
        }
        /// <summary>
        /// Converts a SharpDX vector into a WPF vector
        /// </summary>
        /// <param name="vector">The SharpDX vector</param>
        /// <returns>The WPF vector</returns>
        public static Vector3D ToVector3D(this SharpDX.Vector3 vector)
        {
            return new Vector3D(vector.X, vector.Y, vector.Z);
        }
        /// <summary>
        /// Converts a SharpDX vector into a WPF point
        /// </summary>
        /// <param name="vector">The SharpDX vector</param>
        /// <returns>The WPF point</returns>
        public static Point3D ToPoint3D(this SharpDX.Vector3 vector)
        {
            return new Point3D(vector.X, vector.Y, vector.Z);
        }

        #endregion

        #region 2D points

        /// <summary>
        /// Converts a point into a WPF point
        /// </summary>
        /// <param name="point">The point</param>
        /// <returns>The WPF point</returns>
        public static Point ToPoint(this SimPoint point)
        {
            return new Point(point.X, point.Y);
        }
        /// <summary>
        /// Converts a WPF point into a point
        /// </summary>
        /// <param name="point">The WPF point</param>
        /// <returns>The point</returns>
        public static SimPoint ToSimPoint(this Point point)
        {
            return new SimPoint(point.X, point.Y);
        }

        /// <summary>
        /// Converts a size into a WPF size
        /// </summary>
        /// <param name="size">The size</param>
        /// <returns>The WPF size</returns>
        public static Size ToSize(this SimSize size)
        {
            return new Size(size.Width, size.Height);
        }

        #endregion

        #region Boxes

        /// <summary>
        /// Converts a box into a WPF box
        /// </summary>
        /// <param name="rect">The box</param>
        /// <returns>The WPF box</returns>
        public static Rect3D ToRect3D(this SimRect3D rect)
        {
            return new Rect3D(rect.X, rect.Y, rect.Z, rect.SizeX, rect.SizeY, rect.SizeZ);
        }

        #endregion

        #region Matrices

        /// <summary>
        /// Converts a matrix into a WPF matrix
        /// </summary>
        /// <param name="matrix">The matrix</param>
        /// <returns>The WPF matrix</returns>
        public static Matrix3D ToMatrix3D(this SimMatrix3D matrix)
        {
            return new Matrix3D(matrix.M11, matrix.M12, matrix.M13, matrix.M14,
                matrix.M21, matrix.M22, matrix.M23, matrix.M24,
                matrix.M31, matrix.M32, matrix.M33, matrix.M34,
                matrix.OffsetX, matrix.OffsetY, matrix.OffsetZ, matrix.M44);
        }
        /// <summary>
        /// Converts a WPF matrix into a matrix
        /// </summary>
        /// <param name="matrix">The WPF matrix</param>
        /// <returns>The matrix</returns>
        public static SimMatrix3D ToSimMatrix3D(this Matrix3D matrix)
        {
            return new SimMatrix3D(matrix.M11, matrix.M12, matrix.M13, matrix.M14,
                matrix.M21, matrix.M22, matrix.M23, matrix.M24,
                matrix.M31, matrix.M32, matrix.M33, matrix.M34,
                matrix.OffsetX, matrix.OffsetY, matrix.OffsetZ, matrix.M44);
        }

        #endregion

        #region Colors

        /// <summary>
        /// Converts a color into a WPF color
        /// </summary>
        /// <param name="color">The color</param>
        /// <returns>The WPF color</returns>
        public static Color ToColor(this SimColor color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }
        /// <summary>
        /// Converts a WPF color into a color
        /// </summary>
        /// <param name="color">The WPF color</param>
        /// <returns>The color</returns>
        public static SimColor ToSimColor(this Color color)
        {
            return SimColor.FromArgb(color.A, color.R, color.G, color.B);
        }

        #endregion
    }
}
