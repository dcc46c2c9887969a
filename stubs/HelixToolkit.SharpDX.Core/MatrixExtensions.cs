// Stand-in for HelixToolkit.SharpDX.Core: MatrixExtensions, of which the project calls the inversion of a matrix.
using SharpDX;

namespace HelixToolkit.SharpDX.Core
{
    /// <summary>
    /// Extension methods for SharpDX matrices
    /// </summary>
    public static class MatrixExtensions
    {
        /// <summary>
        /// Returns the inverse of a matrix
        /// </summary>
        /// <param name="matrix">The matrix</param>
        /// <returns>The inverse, or <see cref="Matrix.Zero"/> when the matrix is singular</returns>
        public static Matrix Inverted(this Matrix matrix)
        {
            return Matrix.Invert(matrix);
        }
    }
}
