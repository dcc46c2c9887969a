using System;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Thrown when the references between the geometry of a model are inconsistent (e.g. while saving)
    /// </summary>
    public class ModelInconsistentException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the ModelInconsistentException class
        /// </summary>
        /// <param name="message">Describes the inconsistency</param>
        public ModelInconsistentException(string message) : base(message) { }
    }
}
