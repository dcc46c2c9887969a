// Stand-in for HelixToolkit.SharpDX.Core: VectorExtensions, of which the project calls the conversion of a
// homogeneous vector to a 3D vector.
using SharpDX;

namespace HelixToolkit.SharpDX.Core
{
    /// <summary>
    /// Extension methods for SharpDX vectors
    /// </summary>
    public static class VectorExtensions
    {
        /// <summary>
        /// Converts a homogeneous vector into a 3D vector by dividing by its W component
        /// </summary>
        /// <param name="vector">The homogeneous vector</param>
        /// <returns>(X/W, Y/W, Z/W)</returns>
        public static Vector3 ToVector3(this Vector4 vector)
        {
            return new Vector3(vector.X / vector.W, vector.Y / vector.W, vector.Z / vector.W);
        }
    }
}
