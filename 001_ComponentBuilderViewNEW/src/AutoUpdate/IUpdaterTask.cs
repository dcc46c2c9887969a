using System;

namespace ComponentBuilder.ViewNEW.AutoUpdate
{
    /// <summary>
    /// A step in the update process, reporting progress through a tuple of fraction, message and a
    /// force-refresh flag.
    /// </summary>
    public interface IUpdaterTask
    {
        /// <summary>
        /// Whether the update continues with the remaining tasks when this task's Run returns
        /// false.
        /// </summary>
        bool ContinueOnError { get; }
        /// <summary>
        /// Returns true on success; progress reports may be sent repeatedly.
        /// </summary>
        bool Run(IProgress<(double progress, string message, bool forceRefresh)> progress);
    }
}
