using SIMULTAN.Projects;
using System;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The user component lists of a project
    /// </summary>
    public class SimUserComponentListCollection : SimManagedCollection<SimUserComponentList>
    {
        /// <summary>
        /// Initializes a new instance of the SimUserComponentListCollection class
        /// </summary>
        /// <param name="owner">The project data this collection belongs to</param>
        public SimUserComponentListCollection(ProjectData owner) : base(owner) { }

        /// <inheritdoc />
        protected override void InsertItem(int index, SimUserComponentList item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if (item.Factory != null)
                throw new ArgumentException("The list is already part of a project");

            base.InsertItem(index, item);
            item.Factory = this;
            if (ProjectData != null)
                ProjectData.IdGenerator.NextId(item, ProjectData.Owner);
        }

        /// <inheritdoc />
        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            ProjectData?.IdGenerator.Remove(item);
            item.Factory = null;
        }

        /// <inheritdoc />
        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                ProjectData?.IdGenerator.Remove(item);
                item.Factory = null;
            }
            base.ClearItems();
        }
    }
}
