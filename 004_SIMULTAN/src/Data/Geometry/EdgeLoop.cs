using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// A closed sequence of edges. Used as boundary and as holes of faces
    /// </summary>
    public class EdgeLoop : BaseEdgeContainer
    {
        /// <summary>
        /// The faces which use this loop as boundary or as hole
        /// </summary>
        public List<Face> Faces { get; } = new List<Face>();

        /// <inheritdoc />
        protected override bool IsClosed => true;

        /// <summary>
        /// Initializes a new instance of the EdgeLoop class and adds it to the model of the layer
        /// </summary>
        /// <param name="layer">The layer</param>
        /// <param name="name">The name</param>
        /// <param name="edges">The edges in walking order</param>
        public EdgeLoop(Layer layer, string name, IEnumerable<Edge> edges)
            : this(layer.Model.GetFreeId(), layer, name, edges)
        { }

        /// <summary>
        /// Initializes a new instance of the EdgeLoop class with a given id and adds it to the model of the layer
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="layer">The layer</param>
        /// <param name="name">The name</param>
        /// <param name="edges">The edges in walking order</param>
        public EdgeLoop(ulong id, Layer layer, string name, IEnumerable<Edge> edges)
            : base(id, layer, name, edges)
        {
            AddToModel();
        }

        /// <inheritdoc />
        internal override IEnumerable<BaseGeometry> ContainingGeometry()
        {
            return Faces;
        }
    }
}
