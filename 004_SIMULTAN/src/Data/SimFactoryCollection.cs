using SIMULTAN.Projects;
using System;

namespace SIMULTAN.Data
{
    /// <summary>
    /// Base class for the managed collections that act as <see cref="SimObjectNew{TFactory}.Factory"/> of their items.
    /// Adding an item sets its factory and hands out its id (an item that already carries an id keeps it), removing
    /// an item frees both again
    /// </summary>
    /// <typeparam name="TItem">Type of the items</typeparam>
    /// <typeparam name="TFactory">Type of the derived collection, the factory type of the items</typeparam>
    public abstract class SimFactoryCollection<TItem, TFactory> : SimManagedCollection<TItem>
        where TItem : SimObjectNew<TFactory>
        where TFactory : SimFactoryCollection<TItem, TFactory>
    {
        private readonly string itemDescription;

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimFactoryCollection class
        /// </summary>
        /// <param name="owner">The project data this collection belongs to</param>
        /// <param name="itemDescription">How the error messages name an item (e.g. "value field")</param>
        protected SimFactoryCollection(ProjectData owner, string itemDescription) : base(owner)
        {
            this.itemDescription = itemDescription;
        }

        #endregion

        #region Collection Implementation

        /// <inheritdoc />
        protected override void InsertItem(int index, TItem item)
        {
            SetValues(item);
            base.InsertItem(index, item);
        }

        /// <inheritdoc />
        protected override void RemoveItem(int index)
        {
            UnsetValues(this[index]);
            base.RemoveItem(index);
        }

        /// <inheritdoc />
        protected override void ClearItems()
        {
            foreach (var item in this)
                UnsetValues(item);
            base.ClearItems();
        }

        /// <inheritdoc />
        protected override void SetItem(int index, TItem item)
        {
            UnsetValues(this[index]);
            SetValues(item);
            base.SetItem(index, item);
        }

        private void SetValues(TItem item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if (item.Factory != null)
                throw new ArgumentException(string.Format("The {0} is already part of a collection", itemDescription));

            if (this.ProjectData != null)
            {
                // An item that already carries an id (loaded from a file, or removed and added again) keeps it
                if (item.Id == SimId.Empty)
                    this.ProjectData.IdGenerator.NextId(item, this.ProjectData.Owner);
                else
                    this.ProjectData.IdGenerator.Reserve(item, new SimId(this.ProjectData.Owner, item.Id.LocalId));
            }

            item.Factory = (TFactory)this;
        }

        private void UnsetValues(TItem item)
        {
            if (this.ProjectData != null)
                this.ProjectData.IdGenerator.Remove(item);
            item.Factory = null;
        }

        #endregion
    }
}
