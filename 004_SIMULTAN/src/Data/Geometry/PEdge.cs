namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// The use of an <see cref="Edge"/> inside an edge container (<see cref="EdgeLoop"/> or <see cref="Polyline"/>)
    /// </summary>
    public class PEdge
    {
        /// <summary>
        /// The edge
        /// </summary>
        public Edge Edge { get; }

        /// <summary>
        /// The direction in which the container walks along the edge. Set by the container
        /// </summary>
        public GeometricOrientation Orientation { get; internal set; }

        /// <summary>
        /// The container which uses the edge
        /// </summary>
        public BaseEdgeContainer Parent { get; }

        /// <summary>
        /// The vertex at which the container enters the edge
        /// </summary>
        public Vertex StartVertex
        {
            get { return Orientation == GeometricOrientation.Backward ? Edge.Vertices[1] : Edge.Vertices[0]; }
        }

        /// <summary>
        /// The vertex at which the container leaves the edge
        /// </summary>
        public Vertex EndVertex
        {
            get { return Orientation == GeometricOrientation.Backward ? Edge.Vertices[0] : Edge.Vertices[1]; }
        }

        /// <summary>
        /// Initializes a new instance of the PEdge class
        /// </summary>
        /// <param name="edge">The edge</param>
        /// <param name="orientation">The orientation (recalculated by the container)</param>
        /// <param name="parent">The container</param>
        public PEdge(Edge edge, GeometricOrientation orientation, BaseEdgeContainer parent)
        {
            this.Edge = edge;
            this.Orientation = orientation;
            this.Parent = parent;
        }
    }
}
