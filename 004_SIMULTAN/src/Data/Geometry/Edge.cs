using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// A straight line between two vertices
    /// </summary>
    public class Edge : BaseGeometry
    {
        #region Properties

        /// <summary>
        /// The two end points of the edge
        /// </summary>
        public List<Vertex> Vertices { get; }

        /// <summary>
        /// The uses of this edge in edge loops and polylines
        /// </summary>
        public List<PEdge> PEdges { get; } = new List<PEdge>();

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the Edge class and adds it to the model of the layer
        /// </summary>
        /// <param name="layer">The layer</param>
        /// <param name="name">The name</param>
        /// <param name="vertices">The two end points</param>
        public Edge(Layer layer, string name, IEnumerable<Vertex> vertices)
            : this(layer.Model.GetFreeId(), layer, name, vertices)
        { }

        /// <summary>
        /// Initializes a new instance of the Edge class with a given id and adds it to the model of the layer
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="layer">The layer</param>
        /// <param name="name">The name</param>
        /// <param name="vertices">The two end points</param>
        public Edge(ulong id, Layer layer, string name, IEnumerable<Vertex> vertices)
            : base(id, layer, name)
        {
            if (vertices == null)
                throw new ArgumentNullException(nameof(vertices));
            this.Vertices = vertices.ToList();
            if (this.Vertices.Count != 2)
                throw new ArgumentException("An edge needs exactly two vertices", nameof(vertices));
            AddToModel();
        }

        #endregion

        /// <inheritdoc />
        internal override void OnAddedToModel()
        {
            base.OnAddedToModel();
            foreach (var v in Vertices)
                if (!v.Edges.Contains(this))
                    v.Edges.Add(this);
        }

        /// <inheritdoc />
        internal override void OnRemovedFromModel()
        {
            base.OnRemovedFromModel();
            foreach (var v in Vertices)
                v.Edges.Remove(this);
        }

        /// <inheritdoc />
        internal override IEnumerable<BaseGeometry> ContainingGeometry()
        {
            return PEdges.Select(x => (BaseGeometry)x.Parent).Distinct();
        }
    }
}
