using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// An open sequence of edges
    /// </summary>
    public class Polyline : BaseEdgeContainer
    {
        /// <inheritdoc />
        protected override bool IsClosed => false;

        /// <summary>
        /// Initializes a new instance of the Polyline class and adds it to the model of the layer
        /// </summary>
        /// <param name="layer">The layer</param>
        /// <param name="name">The name</param>
        /// <param name="edges">The edges in walking order</param>
        public Polyline(Layer layer, string name, IEnumerable<Edge> edges)
            : this(layer.Model.GetFreeId(), layer, name, edges)
        { }

        /// <summary>
        /// Initializes a new instance of the Polyline class with a given id and adds it to the model of the layer
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="layer">The layer</param>
        /// <param name="name">The name</param>
        /// <param name="edges">The edges in walking order</param>
        public Polyline(ulong id, Layer layer, string name, IEnumerable<Edge> edges)
            : base(id, layer, name, edges)
        {
            AddToModel();
        }

        /// <inheritdoc />
        internal override IEnumerable<BaseGeometry> ContainingGeometry()
        {
            return Enumerable.Empty<BaseGeometry>();
        }
    }
}
