using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace SIMULTAN.UI.Collections
{
    /// <summary>
    /// An <see cref="ObservableCollection{T}"/> for many changes at once: while <see cref="SuppressNotification"/> is true,
    /// changes raise no events, and one Reset is raised when it is set back to false
    /// </summary>
    /// <typeparam name="T">The type of the items</typeparam>
    public class BulkObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// True while change notifications are held back. Setting it to false raises a Reset, when changes were made meanwhile
        /// </summary>
        public bool SuppressNotification
        {
            get { return this.suppressNotification; }
            set
            {
                this.suppressNotification = value;
                if (!value && this.changedWhileSuppressed)
                {
                    this.changedWhileSuppressed = false;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
                    OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }
        }
        private bool suppressNotification = false;
        private bool changedWhileSuppressed = false;

        /// <summary>
        /// Adds all items and raises a single Reset afterwards
        /// </summary>
        /// <param name="items">The items to add</param>
        public void AddRange(IEnumerable<T> items)
        {
            bool wasSuppressed = this.SuppressNotification;
            this.SuppressNotification = true;

            foreach (var item in items)
                Add(item);

            this.SuppressNotification = wasSuppressed;
        }

        /// <inheritdoc />
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (this.suppressNotification)
                this.changedWhileSuppressed = true;
            else
                base.OnCollectionChanged(e);
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (!this.suppressNotification)
                base.OnPropertyChanged(e);
        }
    }
}
