using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Base class for geometry which consists of a sequence of edges (<see cref="EdgeLoop"/>, <see cref="Polyline"/>)
    /// </summary>
    public abstract class BaseEdgeContainer : BaseGeometry
    {
        /// <summary>
        /// The edges in the order in which they are walked. Changing the collection updates the orientations
        /// </summary>
        public ObservableCollection<PEdge> Edges { get; }

        /// <summary>
        /// True when the last edge connects back to the first one
        /// </summary>
        protected abstract bool IsClosed { get; }

        /// <summary>
        /// Initializes a new instance of the BaseEdgeContainer class
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="layer">The layer</param>
        /// <param name="name">The name</param>
        /// <param name="edges">The edges in walking order</param>
        protected BaseEdgeContainer(ulong id, Layer layer, string name, IEnumerable<Edge> edges)
            : base(id, layer, name)
        {
            if (edges == null)
                throw new ArgumentNullException(nameof(edges));
            this.Edges = new ObservableCollection<PEdge>(edges.Select(x => new PEdge(x, GeometricOrientation.Undefined, this)));
            UpdateOrientations();
            this.Edges.CollectionChanged += Edges_CollectionChanged;
        }

        private void Edges_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsInModel)
            {
                if (e.OldItems != null)
                    foreach (PEdge pe in e.OldItems)
                        pe.Edge.PEdges.Remove(pe);
                if (e.NewItems != null)
                    foreach (PEdge pe in e.NewItems)
                        if (!pe.Edge.PEdges.Contains(pe))
                            pe.Edge.PEdges.Add(pe);
            }
            UpdateOrientations();
            if (ModelGeometry != null)
            {
                ModelGeometry.OnTopologyChanged(this);
                if (ModelGeometry.HandleConsistency)
                    MakeConsistent(true, true);
            }
        }

        /// <summary>
        /// Sets the orientation of each edge so that each edge starts where the previous one ends
        /// </summary>
        internal void UpdateOrientations()
        {
            int count = Edges.Count;
            if (count == 0)
                return;
            if (count == 1)
            {
                Edges[0].Orientation = GeometricOrientation.Forward;
                return;
            }

            for (int i = 0; i < count; i++)
            {
                var edge = Edges[i].Edge;
                if (i < count - 1 || IsClosed)
                {
                    //The end vertex is the one shared with the next edge
                    var next = Edges[(i + 1) % count].Edge;
                    Edges[i].Orientation = next.Vertices.Contains(edge.Vertices[1]) ? GeometricOrientation.Forward : GeometricOrientation.Backward;
                }
                else
                {
                    //Last edge of an open container: the start vertex is the one shared with the previous edge
                    var previous = Edges[i - 1].Edge;
                    Edges[i].Orientation = previous.Vertices.Contains(edge.Vertices[0]) ? GeometricOrientation.Forward : GeometricOrientation.Backward;
                }
            }
        }

        /// <inheritdoc />
        internal override void OnAddedToModel()
        {
            base.OnAddedToModel();
            foreach (var pe in Edges)
                if (!pe.Edge.PEdges.Contains(pe))
                    pe.Edge.PEdges.Add(pe);
        }

        /// <inheritdoc />
        internal override void OnRemovedFromModel()
        {
            base.OnRemovedFromModel();
            foreach (var pe in Edges)
                pe.Edge.PEdges.Remove(pe);
        }

        /// <summary>
        /// Returns the vertices in walking order (each vertex once)
        /// </summary>
        /// <returns>The vertices of the container</returns>
        public List<Vertex> GetVertices()
        {
            var result = Edges.Select(x => x.StartVertex).ToList();
            if (!IsClosed && Edges.Count > 0)
                result.Add(Edges[Edges.Count - 1].EndVertex);
            return result;
        }
    }
}
