namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Places an instance on a geometric object (vertex, edge, face, volume) of a geometry file
    /// </summary>
    public class SimInstancePlacementGeometry : SimInstancePlacement
    {
        /// <summary>
        /// The id of the geometry file (resource) holding the geometry
        /// </summary>
        public int FileId { get; }

        /// <summary>
        /// The id of the geometric object in the file. <see cref="ulong.MaxValue"/> stands for "no geometry"
        /// </summary>
        public ulong GeometryId { get; }

        /// <summary>
        /// Initializes a new instance of the SimInstancePlacementGeometry class
        /// </summary>
        /// <param name="fileId">The id of the geometry file</param>
        /// <param name="geometryId">The id of the geometric object</param>
        /// <param name="instanceType">The kind of object the placement is on</param>
        public SimInstancePlacementGeometry(int fileId, ulong geometryId, SimInstanceType instanceType) : base(instanceType)
        {
            this.FileId = fileId;
            this.GeometryId = geometryId;
        }
    }
}
