using System;

namespace SIMULTAN.Data
{
    /// <summary>
    /// Identifies a data object: the global id of the project (location) it belongs to together with
    /// a number that is unique inside that project.
    /// </summary>
    public struct SimId : IEquatable<SimId>
    {
        #region Properties

        /// <summary>
        /// An id that identifies nothing (empty global id, local id 0)
        /// </summary>
        public static SimId Empty => new SimId(Guid.Empty, 0);

        /// <summary>
        /// The global id of the project (location) the object belongs to
        /// </summary>
        public Guid GlobalId { get; }
        /// <summary>
        /// The id of the object inside its project
        /// </summary>
        public long LocalId { get; }
        /// <summary>
        /// The project (location) the object belongs to. May be null when only the global id is known
        /// </summary>
        public IReferenceLocation Location { get; }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimId struct from a global and a local id
        /// </summary>
        /// <param name="globalId">The global id of the project</param>
        /// <param name="localId">The id inside the project</param>
        public SimId(Guid globalId, long localId)
        {
            this.GlobalId = globalId;
            this.LocalId = localId;
            this.Location = null;
        }

        /// <summary>
        /// Initializes a new instance of the SimId struct from a location and a local id.
        /// The global id is taken from the location
        /// </summary>
        /// <param name="location">The project the object belongs to</param>
        /// <param name="localId">The id inside the project</param>
        public SimId(IReferenceLocation location, long localId)
        {
            this.GlobalId = location != null ? location.GlobalID : Guid.Empty;
            this.LocalId = localId;
            this.Location = location;
        }

        /// <summary>
        /// Initializes a new instance of the SimId struct which only has a local id
        /// </summary>
        /// <param name="localId">The id inside the project</param>
        public SimId(long localId) : this(Guid.Empty, localId) { }

        #endregion

        #region Equality

        /// <inheritdoc />
        public bool Equals(SimId other)
        {
            return this.GlobalId == other.GlobalId && this.LocalId == other.LocalId;
        }
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is SimId id && Equals(id);
        }
        /// <inheritdoc />
        public override int GetHashCode()
        {
            return this.GlobalId.GetHashCode() ^ this.LocalId.GetHashCode();
        }

        /// <summary>
        /// Returns True when both ids have the same global and local id
        /// </summary>
        public static bool operator ==(SimId lhs, SimId rhs)
        {
            return lhs.Equals(rhs);
        }
        /// <summary>
        /// Returns True when the ids differ in their global or local id
        /// </summary>
        public static bool operator !=(SimId lhs, SimId rhs)
        {
            return !lhs.Equals(rhs);
        }

        #endregion

        /// <inheritdoc />
        public override string ToString()
        {
            return string.Format("{0}:{1}", this.GlobalId, this.LocalId);
        }
    }
}
