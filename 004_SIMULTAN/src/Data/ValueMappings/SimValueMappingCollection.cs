using SIMULTAN.Projects;
using System;

namespace SIMULTAN.Data.ValueMappings
{
    /// <summary>
    /// Holds the value mappings (<see cref="SimValueMapping"/>) of a project. Adding a mapping sets its
    /// <see cref="SimObjectNew{TFactory}.Factory"/> and hands out its id, removing a mapping frees both again
    /// </summary>
    public class SimValueMappingCollection : SimManagedCollection<SimValueMapping>
    {
        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimValueMappingCollection class
        /// </summary>
        /// <param name="owner">The project data this collection belongs to</param>
        public SimValueMappingCollection(ProjectData owner) : base(owner) { }

        #endregion

        #region Collection Implementation

        /// <inheritdoc />
        protected override void InsertItem(int index, SimValueMapping item)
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
        protected override void SetItem(int index, SimValueMapping item)
        {
            UnsetValues(this[index]);
            SetValues(item);
            base.SetItem(index, item);
        }

        private void SetValues(SimValueMapping item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if (item.Factory != null)
                throw new ArgumentException("The value mapping is already part of a collection");

            if (this.ProjectData != null)
            {
                // A mapping that already carries an id (loaded from a file) keeps it
                if (item.Id == SimId.Empty)
                    this.ProjectData.IdGenerator.NextId(item, this.ProjectData.Owner);
                else
                    this.ProjectData.IdGenerator.Reserve(item, new SimId(this.ProjectData.Owner, item.Id.LocalId));
            }

            item.Factory = this;
        }

        private void UnsetValues(SimValueMapping item)
        {
            if (this.ProjectData != null)
                this.ProjectData.IdGenerator.Remove(item);
            item.Factory = null;
        }

        #endregion
    }
}
