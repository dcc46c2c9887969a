// Stand-in for HelixToolkit.SharpDX.Core: the buffer collections that geometries hold
// (Vector3Collection, Vector2Collection, IntCollection, Color4Collection).
using SharpDX;
using System.Collections.Generic;

namespace HelixToolkit.SharpDX.Core
{
    /// <summary>
    /// A list of 3D vectors, used for positions and normals
    /// </summary>
    public class Vector3Collection : List<Vector3>
    {
    }

    /// <summary>
    /// A list of 2D vectors, used for texture coordinates
    /// </summary>
    public class Vector2Collection : List<Vector2>
    {
    }

    /// <summary>
    /// A list of integers, used for indices
    /// </summary>
    public class IntCollection : List<int>
    {
    }

    /// <summary>
    /// A list of colors, used for vertex colors
    /// </summary>
    public class Color4Collection : List<Color4>
    {
    }
}
