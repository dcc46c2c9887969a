using System;

namespace SIMULTAN.Utils.ElevationProvider
{
    /// <summary>
    /// Thrown when an elevation provider has no elevation for a point (outside its area, or its source failed)
    /// </summary>
    public class ElevationNotFoundException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the ElevationNotFoundException class
        /// </summary>
        public ElevationNotFoundException() : base() { }

        /// <summary>
        /// Initializes a new instance of the ElevationNotFoundException class
        /// </summary>
        /// <param name="message">The message</param>
        /// <param name="innerException">The exception that caused this one</param>
        public ElevationNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
