using SIMULTAN.Data.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace GeometryViewer.Model
{
    /// <summary>
    /// Methods regaring <see cref="GeometrySelectionMode"/>
    /// </summary>
    internal static class GeometrySelectionModeMethods
    {
        /// <summary>
        /// Filters <paramref name="elements"/> to contain only the geometry elements of the required type specified by <paramref name="mode"/>
        /// </summary>
        /// <param name="elements">The collection to be filtered</param>
        /// <returns>A new collection containing only the elements filtered out of <paramref name="elements"/></returns>
        public static IEnumerable<BaseGeometry> FilterElementsBySelectionMode(this GeometrySelectionMode mode, IEnumerable<BaseGeometry> elements)
        {
            // Each case materializes with ToList, so the result is a snapshot that later changes
            // to the source do not affect. Empty input gives an empty list.
            switch (mode)
            {
                case GeometrySelectionMode.Vertices:
                    return elements.Where(x => x is Vertex).ToList();                    
                case GeometrySelectionMode.Edges:
                    return elements.Where(x => x is Edge).ToList();
                case GeometrySelectionMode.Faces:
                    return elements.Where(x => x is Face).ToList(); 
                case GeometrySelectionMode.Volumes:
                    return elements.Where(x => x is Volume).ToList();
                // Any mode not listed here, including future ones, keeps every element unfiltered
                // instead of dropping them.
                default:
                    return elements.ToList();
            }           
        }
    }
}
