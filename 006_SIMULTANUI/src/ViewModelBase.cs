using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SIMULTAN.UI
{
    /// <summary>
    /// Base class for view models: raises <see cref="PropertyChanged"/> and can be disposed.
    /// Subclasses detach their event handlers in <see cref="Dispose(bool)"/> and call the base method last.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        #region INotifyPropertyChanged

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event
        /// </summary>
        /// <param name="propertyName">The name of the changed property. Filled in with the calling member when left out</param>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// True after the view model has been disposed
        /// </summary>
        protected bool IsDisposed { get; private set; } = false;

        /// <summary>
        /// Disposes the view model
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the view model. Overrides check <see cref="IsDisposed"/> before their own cleanup, so that
        /// a second call does nothing, and call this base method afterwards
        /// </summary>
        /// <param name="disposing">True when called from <see cref="Dispose()"/></param>
        protected virtual void Dispose(bool disposing)
        {
            this.IsDisposed = true;
        }

        #endregion
    }
}
