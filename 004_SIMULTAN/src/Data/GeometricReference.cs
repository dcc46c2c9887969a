using System;

namespace SIMULTAN.Data
{
    /// <summary>
    /// Identifies a geometry by the resource key of its geometry file and its id
    /// </summary>
    public struct GeometricReference : IEquatable<GeometricReference>
    {
        /// <summary>
        /// A reference which points to no geometry
        /// </summary>
        public static GeometricReference Empty => new GeometricReference(-1, ulong.MaxValue);

        /// <summary>
        /// The resource key of the geometry file
        /// </summary>
        public int FileId { get; }
        /// <summary>
        /// The id of the geometry in the file
        /// </summary>
        public ulong GeometryId { get; }

        /// <summary>
        /// Initializes a new instance of the GeometricReference struct
        /// </summary>
        /// <param name="fileId">The resource key of the geometry file</param>
        /// <param name="geometryId">The id of the geometry</param>
        public GeometricReference(int fileId, ulong geometryId)
        {
            this.FileId = fileId;
            this.GeometryId = geometryId;
        }

        /// <inheritdoc />
        public bool Equals(GeometricReference other)
        {
            return FileId == other.FileId && GeometryId == other.GeometryId;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is GeometricReference other && Equals(other);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return (FileId, GeometryId).GetHashCode();
        }

        /// <summary>
        /// Returns True when both references point to the same geometry
        /// </summary>
        public static bool operator ==(GeometricReference lhs, GeometricReference rhs)
        {
            return lhs.Equals(rhs);
        }

        /// <summary>
        /// Returns True when the references point to different geometry
        /// </summary>
        public static bool operator !=(GeometricReference lhs, GeometricReference rhs)
        {
            return !lhs.Equals(rhs);
        }
    }
}
