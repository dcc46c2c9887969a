// Stand-in for HelixToolkit.SharpDX.Core: RelayExceptionEventArgs, the arguments of a viewport's render exception
// event.
using System;

namespace HelixToolkit.SharpDX.Core.Utilities
{
    /// <summary>
    /// Carries an exception that occurred while rendering
    /// </summary>
    public class RelayExceptionEventArgs : EventArgs
    {
        /// <summary>
        /// The exception
        /// </summary>
        public Exception Exception { get; }

        /// <summary>
        /// Creates new event arguments
        /// </summary>
        /// <param name="exception">The exception</param>
        public RelayExceptionEventArgs(Exception exception)
        {
            this.Exception = exception;
        }
    }
}
