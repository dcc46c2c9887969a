using System;
using System.Collections.ObjectModel;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Base class for the collections of a <see cref="SimComponent"/> (parameters, children, calculations, ...).
    /// Tells the component about every item that enters or leaves the collection
    /// </summary>
    /// <typeparam name="T">Type of the items</typeparam>
    public abstract class SimComponentOwnedCollection<T> : ObservableCollection<T> where T : class
    {
        /// <summary>
        /// The component owning the collection
        /// </summary>
        public SimComponent Owner { get; }

        /// <summary>
        /// Initializes a new instance of the SimComponentOwnedCollection class
        /// </summary>
        /// <param name="owner">The component owning the collection</param>
        protected SimComponentOwnedCollection(SimComponent owner)
        {
            this.Owner = owner ?? throw new ArgumentNullException(nameof(owner));
        }

        #region Collection Implementation

        /// <inheritdoc />
        protected override void InsertItem(int index, T item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            CheckAdd(item);
            base.InsertItem(index, item);
            OnItemAdded(item);
        }

        /// <inheritdoc />
        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            OnItemRemoved(item);
        }

        /// <inheritdoc />
        protected override void ClearItems()
        {
            var items = new T[this.Count];
            this.CopyTo(items, 0);
            base.ClearItems();
            foreach (var item in items)
                OnItemRemoved(item);
        }

        /// <inheritdoc />
        protected override void SetItem(int index, T item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            var old = this[index];
            CheckAdd(item);
            base.SetItem(index, item);
            OnItemRemoved(old);
            OnItemAdded(item);
        }

        #endregion

        /// <summary>
        /// Throws an exception when the item may not be added
        /// </summary>
        /// <param name="item">The item to add</param>
        protected virtual void CheckAdd(T item) { }

        /// <summary>
        /// Called after an item was added
        /// </summary>
        /// <param name="item">The item</param>
        protected abstract void OnItemAdded(T item);

        /// <summary>
        /// Called after an item was removed
        /// </summary>
        /// <param name="item">The item</param>
        protected abstract void OnItemRemoved(T item);
    }
}
