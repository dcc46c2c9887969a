using System;
using System.Linq;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The references to other components of a <see cref="SimComponent"/>
    /// </summary>
    public class SimComponentReferenceCollection : SimComponentOwnedCollection<SimComponentReference>
    {
        /// <summary>
        /// Initializes a new instance of the SimComponentReferenceCollection class
        /// </summary>
        /// <param name="owner">The component owning the collection</param>
        public SimComponentReferenceCollection(SimComponent owner) : base(owner) { }

        /// <inheritdoc />
        protected override void CheckAdd(SimComponentReference item)
        {
            if (item.Owner != null)
                throw new ArgumentException("The reference already belongs to a component");
            if (this.Any(x => x.Slot == item.Slot))
                throw new ArgumentException(string.Format("The slot {0} is already used by another reference", item.Slot));
            if (item.Target == Owner)
                throw new ArgumentException("A component cannot reference itself");
        }

        /// <inheritdoc />
        protected override void OnItemAdded(SimComponentReference item)
        {
            Owner.OnReferenceAdded(item);
        }

        /// <inheritdoc />
        protected override void OnItemRemoved(SimComponentReference item)
        {
            Owner.OnReferenceRemoved(item);
        }
    }
}
