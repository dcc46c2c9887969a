/*
 * Wraps a WPF DispatcherTimer behind SIMULTAN's IDispatcherTimer interface. Every member forwards
 * to one DispatcherTimer created in the constructor. The factory, handed to ExtendedProjectData at
 * startup, is how the data model creates these timers.
 */
using SIMULTAN.Utils;
using System;
using System.Windows;
using System.Windows.Threading;

namespace ComponentBuilder.WinUtils
{
    /// <summary>
    /// WPF implementation fo the Dispatcher timer
    /// </summary>
    public class WinDispatcherTimer : IDispatcherTimer
    {
        /// <summary>
        /// DispatcherTimer binds to the dispatcher of the thread that constructs it, so ticks run
        /// on that thread.
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// Reads and writes the underlying timer's interval directly.
        /// </summary>
        public TimeSpan Interval { get => timer.Interval; set => timer.Interval = value; }

        public WinDispatcherTimer()
        {
            this.timer = new DispatcherTimer();
        }

        /// <summary>
        /// Handlers are attached to and removed from the underlying Tick event.
        /// </summary>
        public void AddTickEventHandler(EventHandler handler)
        {
            this.timer.Tick += handler;
        }

        public void RemoveTickEventHandler(EventHandler handler)
        {
            this.timer.Tick -= handler;
        }

        public void Start()
        {
            this.timer.Start();
        }

        public void Stop()
        {
            this.timer.Stop();
        }
    }

    public class WinDispatcherTimerFactory : IDispatcherTimerFactory
    {
        /// <summary>
        /// Every call returns a new, independent timer.
        /// </summary>
        public IDispatcherTimer Create()
        {
            return new WinDispatcherTimer();
        }
    }
}
