/*
 * Calls the given action synchronously on whichever thread reports, without posting to a captured
 * context.
 */
using System;

namespace SIMULTAN.AutoUpdate.Client
{
    internal class UpdaterProgress<T> : IProgress<T>
    {

        private Action<T> action;

        public UpdaterProgress(Action<T> action)
        {
            this.action = action;
        }

        public void Report(T value)
        {
            action(value);
        }
    }
}
