using SharpDX;
using System.Collections.Generic;

namespace GeometryViewer.Algorithms.Converter
{
    /// <summary>
    /// The triangulation of one polygon as stored in a <see cref="GeometryConversionCache{T}"/>
    /// </summary>
    public class CachedTriangulation
    {
        /// <summary>
        /// The polygon points the triangulation was computed from. Used to detect that the polygon has changed
        /// </summary>
        public List<Vector3> Source { get; }
        /// <summary>
        /// The positions of the triangles
        /// </summary>
        public List<Vector3> Positions { get; }
        /// <summary>
        /// The normal of the polygon
        /// </summary>
        public Vector3 Normal { get; }
        /// <summary>
        /// Three indices into <see cref="Positions"/> per triangle
        /// </summary>
        public List<int> Indices { get; }

        /// <summary>
        /// Initializes a new instance of the CachedTriangulation class
        /// </summary>
        /// <param name="source">The polygon points the triangulation was computed from</param>
        /// <param name="positions">The positions of the triangles</param>
        /// <param name="normal">The normal of the polygon</param>
        /// <param name="indices">Three indices into positions per triangle</param>
        public CachedTriangulation(List<Vector3> source, List<Vector3> positions, Vector3 normal, List<int> indices)
        {
            this.Source = source;
            this.Positions = positions;
            this.Normal = normal;
            this.Indices = indices;
        }
    }

    /// <summary>
    /// Stores the triangulations of faces (or offset faces), so that unchanged faces need not be triangulated again
    /// every time the viewport is updated. An entry is only used while its polygon is unchanged
    /// </summary>
    /// <typeparam name="T">The type of the triangulated objects</typeparam>
    public class GeometryConversionCache<T>
    {
        private Dictionary<T, CachedTriangulation> entries = new Dictionary<T, CachedTriangulation>();

        /// <summary>
        /// Returns the triangulation of the polygon. A stored triangulation is returned when it was computed from the same
        /// points and <paramref name="forceUpdate"/> is False, otherwise the polygon is triangulated again and stored
        /// </summary>
        /// <param name="key">The triangulated object</param>
        /// <param name="polygon">The current points of the polygon</param>
        /// <param name="forceUpdate">When True, the polygon is always triangulated again</param>
        /// <returns>The triangulation of the polygon</returns>
        public CachedTriangulation Get(T key, List<Vector3> polygon, bool forceUpdate)
        {
            if (!forceUpdate && entries.TryGetValue(key, out var entry) && SamePoints(entry.Source, polygon))
                return entry;

            var result = PolygonTriangulation.Triangulate(polygon);
            entries[key] = result;
            return result;
        }

        /// <summary>
        /// Removes the stored triangulation of an object
        /// </summary>
        /// <param name="key">The object</param>
        public void Remove(T key)
        {
            entries.Remove(key);
        }

        /// <summary>
        /// Removes all entries whose object is not contained in the given collection
        /// </summary>
        /// <param name="keep">The objects which are still in use</param>
        public void RemoveAllExcept(ICollection<T> keep)
        {
            var removed = new List<T>();
            foreach (var key in entries.Keys)
            {
                if (!keep.Contains(key))
                    removed.Add(key);
            }
            removed.ForEach(x => entries.Remove(x));
        }

        private static bool SamePoints(List<Vector3> a, List<Vector3> b)
        {
            if (a.Count != b.Count)
                return false;
            for (int i = 0; i < a.Count; i++)
            {
                if (a[i] != b[i])
                    return false;
            }
            return true;
        }
    }
}
