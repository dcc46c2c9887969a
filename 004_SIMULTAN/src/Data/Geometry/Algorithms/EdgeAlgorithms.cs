using SIMULTAN.Data.SimMath;
using SIMULTAN.Utils.UndoRedo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Algorithms working on edges
    /// </summary>
    public static class EdgeAlgorithms
    {
        /// <summary>
        /// Returns the (not normalized) direction from the first to the second vertex
        /// </summary>
        /// <param name="edge">The edge</param>
        /// <returns>The direction</returns>
        public static SimVector3D Direction(this Edge edge)
        {
            return edge.Vertices[1].Position - edge.Vertices[0].Position;
        }

        /// <summary>
        /// Returns the (not normalized) direction in which the container walks along the edge
        /// </summary>
        /// <param name="edge">The edge in a container</param>
        /// <returns>The direction from the start vertex to the end vertex</returns>
        public static SimVector3D Direction(this PEdge edge)
        {
            return edge.EndVertex.Position - edge.StartVertex.Position;
        }

        /// <summary>
        /// Returns the length of the edge
        /// </summary>
        /// <param name="edge">The edge</param>
        /// <returns>The length</returns>
        public static double Length(Edge edge)
        {
            return Direction(edge).Length;
        }

        /// <summary>
        /// Adds the vertices of the edge to the list
        /// </summary>
        /// <param name="edge">The edge</param>
        /// <param name="vertices">The list to which the vertices are added</param>
        public static void ContainedGeometry(Edge edge, ref List<BaseGeometry> vertices)
        {
            vertices.AddRange(edge.Vertices);
        }

        /// <summary>
        /// Splits an edge at a point: a new vertex is created at the point (projected onto the edge) and the edge is replaced by
        /// two edges. All edge loops and polylines which used the edge use the two new edges instead.
        /// </summary>
        /// <param name="edge">The edge to split</param>
        /// <param name="position">The split position</param>
        /// <returns>The new vertex, the two new edges, and the undo item which replaces the edge in its containers and removes it
        /// when it is executed (registering it executes it)</returns>
        public static (Vertex vertex, List<Edge> edges, IUndoItem undoItem) SplitEdge(Edge edge, SimPoint3D position)
        {
            var model = edge.ModelGeometry;
            model.StartBatchOperation();

            var splitPosition = GeometryAlgorithms.ClosestPointOnLine(position, edge.Vertices[0].Position, Direction(edge)).pt;
            var vertex = new Vertex(edge.Layer, edge.Name, splitPosition);
            var e0 = new Edge(edge.Layer, edge.Name, new Vertex[] { edge.Vertices[0], vertex }) { Color = new DerivedColor(edge.Color) };
            var e1 = new Edge(edge.Layer, edge.Name, new Vertex[] { vertex, edge.Vertices[1] }) { Color = new DerivedColor(edge.Color) };
            var added = new List<BaseGeometry> { vertex, e0, e1 };

            List<IUndoItem> items = new List<IUndoItem>();
            items.Add(new GeometryAddUndoItem(added, model));

            foreach (var pedge in edge.PEdges.ToList())
            {
                var container = pedge.Parent;
                int index = container.Edges.IndexOf(pedge);
                //Keep the walking order: a forward edge walks e0 first
                var first = pedge.Orientation == GeometricOrientation.Backward ? e1 : e0;
                var second = first == e0 ? e1 : e0;
                items.Add(CollectionUndoItem.Remove(container.Edges, pedge));
                items.Add(CollectionUndoItem.Insert(container.Edges, new PEdge(second, GeometricOrientation.Undefined, container), index));
                items.Add(CollectionUndoItem.Insert(container.Edges, new PEdge(first, GeometricOrientation.Undefined, container), index));
            }

            items.Add(new GeometryRemoveUndoItem(new List<BaseGeometry> { edge }, model));

            model.EndBatchOperation();
            return (vertex, new List<Edge> { e0, e1 }, new BatchOperationGroupUndoItem(model, items));
        }
    }
}
