using System;

namespace SIMULTAN.Utils
{
    /// <summary>
    /// A timer whose ticks arrive on the thread of the user interface. The application provides the implementation
    /// </summary>
    public interface IDispatcherTimer
    {
        /// <summary>
        /// The time between two ticks
        /// </summary>
        TimeSpan Interval { get; set; }

        /// <summary>
        /// Adds a handler that is called at every tick
        /// </summary>
        /// <param name="handler">The handler</param>
        void AddTickEventHandler(EventHandler handler);
        /// <summary>
        /// Removes a handler added with <see cref="AddTickEventHandler(EventHandler)"/>
        /// </summary>
        /// <param name="handler">The handler</param>
        void RemoveTickEventHandler(EventHandler handler);

        /// <summary>
        /// Starts the timer
        /// </summary>
        void Start();
        /// <summary>
        /// Stops the timer
        /// </summary>
        void Stop();
    }

    /// <summary>
    /// Creates <see cref="IDispatcherTimer"/> instances
    /// </summary>
    public interface IDispatcherTimerFactory
    {
        /// <summary>
        /// Creates a new, independent timer
        /// </summary>
        /// <returns>The timer</returns>
        IDispatcherTimer Create();
    }
}
