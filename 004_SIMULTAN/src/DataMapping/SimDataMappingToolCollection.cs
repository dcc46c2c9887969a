using SIMULTAN.Data;
using SIMULTAN.Projects;
using System;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The data mapping tools of a project
    /// </summary>
    public class SimDataMappingToolCollection : SimManagedCollection<SimDataMappingTool>
    {
        /// <summary>
        /// Initializes a new instance of the SimDataMappingToolCollection class
        /// </summary>
        /// <param name="owner">The project data the tools belong to</param>
        public SimDataMappingToolCollection(ProjectData owner) : base(owner) { }

        #region Collection Implementation

        /// <inheritdoc />
        protected override void InsertItem(int index, SimDataMappingTool item)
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
        protected override void SetItem(int index, SimDataMappingTool item)
        {
            UnsetValues(this[index]);
            SetValues(item);
            base.SetItem(index, item);
        }

        private void SetValues(SimDataMappingTool item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if (item.Factory != null)
                throw new ArgumentException("The tool is already part of a collection");

            if (this.ProjectData != null)
            {
                if (item.Id == SimId.Empty)
                    this.ProjectData.IdGenerator.NextId(item, this.ProjectData.Owner);
                else
                    this.ProjectData.IdGenerator.Reserve(item, new SimId(this.ProjectData.Owner, item.Id.LocalId));
            }
            item.Factory = this;
        }

        private void UnsetValues(SimDataMappingTool item)
        {
            if (this.ProjectData != null)
                this.ProjectData.IdGenerator.Remove(item);
            item.Factory = null;
        }

        #endregion
    }
}
