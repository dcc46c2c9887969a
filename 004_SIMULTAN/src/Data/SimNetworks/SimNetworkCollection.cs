using SIMULTAN.Projects;
using System;
using System.Linq;

namespace SIMULTAN.Data.SimNetworks
{
    /// <summary>
    /// The simulation networks of a project (top level networks only; nested networks are elements of their parents).
    /// Adding a network hands out the ids of the network and of everything in it; removing it deletes the component
    /// instances placed on its elements.
    /// </summary>
    public class SimNetworkCollection : SimManagedCollection<SimNetwork>
    {
        /// <summary>
        /// Initializes a new instance of the SimNetworkCollection class
        /// </summary>
        /// <param name="owner">The project data the networks belong to</param>
        public SimNetworkCollection(ProjectData owner) : base(owner) { }

        /// <inheritdoc />
        protected override void InsertItem(int index, SimNetwork item)
        {
            CheckAdd(item);
            base.InsertItem(index, item);
            item.Factory = this;
        }

        /// <inheritdoc />
        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            OnRemoved(item);
        }

        /// <inheritdoc />
        protected override void SetItem(int index, SimNetwork item)
        {
            CheckAdd(item);
            var old = this[index];
            base.SetItem(index, item);
            OnRemoved(old);
            item.Factory = this;
        }

        /// <inheritdoc />
        protected override void ClearItems()
        {
            var old = this.ToList();
            base.ClearItems();
            foreach (var item in old)
                OnRemoved(item);
        }

        private void CheckAdd(SimNetwork item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if (item.Factory != null || item.ParentNetwork != null)
                throw new ArgumentException("The network already belongs to a project or network");
        }

        private void OnRemoved(SimNetwork item)
        {
            item.RemoveInstance();
            item.Factory = null;
        }
    }
}
