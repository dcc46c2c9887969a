using System;
using System.Windows.Threading;

namespace SIMULTAN.UI.Progress
{
    /// <summary>
    /// A progress that calls an action on the thread of a dispatcher (usually the UI thread), so that
    /// work on another thread can update view models. Reports are queued in the order they are made
    /// </summary>
    /// <typeparam name="T">The type of the progress values</typeparam>
    public class DispatcherProgress<T> : IProgress<T>
    {
        private readonly Action<T> action;
        private readonly Dispatcher dispatcher;

        /// <summary>
        /// Creates a new progress
        /// </summary>
        /// <param name="action">The action that is called with each reported value</param>
        /// <param name="dispatcher">The dispatcher on whose thread the action runs</param>
        public DispatcherProgress(Action<T> action, Dispatcher dispatcher)
        {
            this.action = action;
            this.dispatcher = dispatcher;
        }

        /// <inheritdoc />
        public void Report(T value)
        {
            this.dispatcher.BeginInvoke(this.action, value);
        }
    }
}
