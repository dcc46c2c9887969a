using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ComponentBuilder.WinUtils
{
    /// <summary>
    /// WPF implementation of <see cref="ISynchronizeInvoke"/>: runs delegates on the thread of a <see cref="Dispatcher"/>
    /// (the UI thread), so that the project data can be changed from background threads
    /// </summary>
    public class WinSynchronizationContext : ISynchronizeInvoke
    {
        private Dispatcher dispatcher;

        /// <summary>
        /// True when the calling thread is not the thread of the dispatcher
        /// </summary>
        public bool InvokeRequired
        {
            get { return !this.dispatcher.CheckAccess(); }
        }

        /// <summary>
        /// Creates a new <see cref="WinSynchronizationContext"/>
        /// </summary>
        /// <param name="dispatcher">The dispatcher whose thread runs the delegates</param>
        public WinSynchronizationContext(Dispatcher dispatcher)
        {
            if (dispatcher == null)
                throw new ArgumentNullException(nameof(dispatcher));

            this.dispatcher = dispatcher;
        }

        /// <summary>
        /// Queues a delegate on the dispatcher and returns at once
        /// </summary>
        /// <param name="method">The delegate</param>
        /// <param name="args">The arguments of the delegate</param>
        /// <returns>The pending result, to be passed to <see cref="EndInvoke(IAsyncResult)"/></returns>
        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            var source = new TaskCompletionSource<object>();
            var operation = this.dispatcher.BeginInvoke(method, args ?? new object[0]);

            operation.Completed += (s, e) => source.TrySetResult(operation.Result);
            operation.Aborted += (s, e) => source.TrySetCanceled();
            if (operation.Status == DispatcherOperationStatus.Completed)
                source.TrySetResult(operation.Result);
            else if (operation.Status == DispatcherOperationStatus.Aborted)
                source.TrySetCanceled();

            return source.Task;
        }

        /// <summary>
        /// Waits until a delegate queued by <see cref="BeginInvoke(Delegate, object[])"/> has run
        /// </summary>
        /// <param name="result">The pending result returned by <see cref="BeginInvoke(Delegate, object[])"/></param>
        /// <returns>The return value of the delegate</returns>
        public object EndInvoke(IAsyncResult result)
        {
            return ((Task<object>)result).Result;
        }

        /// <summary>
        /// Runs a delegate on the dispatcher thread and waits for it
        /// </summary>
        /// <param name="method">The delegate</param>
        /// <param name="args">The arguments of the delegate</param>
        /// <returns>The return value of the delegate</returns>
        public object Invoke(Delegate method, object[] args)
        {
            return this.dispatcher.Invoke(method, args ?? new object[0]);
        }
    }
}
