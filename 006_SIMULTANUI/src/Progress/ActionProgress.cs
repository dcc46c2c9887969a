using System;

namespace SIMULTAN.UI.Progress
{
    /// <summary>
    /// A progress that calls an action directly on the reporting thread.
    /// Unlike <see cref="Progress{T}"/>, nothing is posted to a synchronization context, so reports arrive in order and at once
    /// </summary>
    /// <typeparam name="T">The type of the progress values</typeparam>
    public class ActionProgress<T> : IProgress<T>
    {
        private readonly Action<T> action;

        /// <summary>
        /// Creates a new progress
        /// </summary>
        /// <param name="action">The action that is called with each reported value</param>
        public ActionProgress(Action<T> action)
        {
            this.action = action;
        }

        /// <inheritdoc />
        public void Report(T value)
        {
            this.action(value);
        }
    }
}
