// Stand-in for HelixToolkit.Wpf.SharpDX: MatrixExtensions, the conversion of a SharpDX matrix into a WPF matrix.
using SharpDX;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf.SharpDX
{
    /// <summary>
    /// Conversions between SharpDX and WPF matrices
    /// </summary>
    public static class MatrixExtensions
    {
        /// <summary>
        /// Converts a SharpDX matrix into a WPF matrix (both keep the translation in the fourth row)
        /// </summary>
        /// <param name="m">The SharpDX matrix</param>
        /// <returns>The WPF matrix</returns>
        public static Matrix3D ToMatrix3D(this Matrix m)
        {
            return new Matrix3D(m.M11, m.M12, m.M13, m.M14,
                                m.M21, m.M22, m.M23, m.M24,
                                m.M31, m.M32, m.M33, m.M34,
                                m.M41, m.M42, m.M43, m.M44);
        }
    }
}
