using System;

namespace SIMULTAN.Data
{
    /// <summary>
    /// A place (usually a project) that data objects belong to and which is identified by a global id
    /// </summary>
    public interface IReferenceLocation
    {
        /// <summary>
        /// The global id of the location
        /// </summary>
        Guid GlobalID { get; }
    }
}
