using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Algorithms working on any kind of geometry
    /// </summary>
    public static class BaseGeometryAlgorithms
    {
        /// <summary>
        /// Returns all vertices a geometry consists of (each once)
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <returns>The vertices</returns>
        public static List<Vertex> GetVertices(this BaseGeometry geometry)
        {
            switch (geometry)
            {
                case Vertex v:
                    return new List<Vertex> { v };
                case Edge e:
                    return e.Vertices.ToList();
                case BaseEdgeContainer c:
                    return c.GetVertices();
                case Face f:
                    return f.Holes.Prepend(f.Boundary).SelectMany(x => x.GetVertices()).Distinct().ToList();
                case Volume vol:
                    return vol.Faces.SelectMany(x => GetVertices(x.Face)).Distinct().ToList();
                case ProxyGeometry p:
                    return new List<Vertex> { p.Vertex };
                default:
                    return new List<Vertex>();
            }
        }
    }
}
