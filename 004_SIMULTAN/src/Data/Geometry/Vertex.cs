using SIMULTAN.Data.SimMath;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// A point in space. Vertices are the end points of edges and the anchors of proxy geometries
    /// </summary>
    public class Vertex : BaseGeometry
    {
        #region Properties

        /// <summary>
        /// The position of the vertex. Changing the position changes all geometry which contains the vertex
        /// </summary>
        public SimPoint3D Position
        {
            get { return position; }
            set
            {
                if (position != value)
                {
                    position = value;
                    NotifyPropertyChanged(nameof(Position));
                    //The change (and the change of all geometry containing the vertex) is reported once, when the batch ends
                    var model = ModelGeometry;
                    if (model != null)
                    {
                        model.StartBatchOperation();
                        model.OnGeometryChanged(this);
                        model.EndBatchOperation();
                    }
                }
            }
        }
        private SimPoint3D position;

        /// <summary>
        /// The edges which end at this vertex
        /// </summary>
        public List<Edge> Edges { get; } = new List<Edge>();

        /// <summary>
        /// The proxy geometries attached to this vertex
        /// </summary>
        public List<ProxyGeometry> ProxyGeometries { get; } = new List<ProxyGeometry>();

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the Vertex class and adds it to the model of the layer
        /// </summary>
        /// <param name="layer">The layer</param>
        /// <param name="name">The name</param>
        /// <param name="position">The position</param>
        public Vertex(Layer layer, string name, SimPoint3D position)
            : this(layer.Model.GetFreeId(), layer, name, position)
        { }

        /// <summary>
        /// Initializes a new instance of the Vertex class with a given id and adds it to the model of the layer
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="layer">The layer</param>
        /// <param name="name">The name</param>
        /// <param name="position">The position</param>
        public Vertex(ulong id, Layer layer, string name, SimPoint3D position)
            : base(id, layer, name)
        {
            this.position = position;
            AddToModel();
        }

        #endregion

        /// <inheritdoc />
        internal override IEnumerable<BaseGeometry> ContainingGeometry()
        {
            return Edges.Cast<BaseGeometry>().Concat(ProxyGeometries);
        }
    }
}
