using SIMULTAN.Data.Taxonomy;
using System;
using System.Linq;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The child entries (slots with or without child component) of a <see cref="SimComponent"/>. The slots are unique.
    /// Adding a component that is a child of another component, or a root component, moves it
    /// </summary>
    public class SimChildComponentCollection : SimComponentOwnedCollection<SimChildComponentEntry>
    {
        /// <summary>
        /// Initializes a new instance of the SimChildComponentCollection class
        /// </summary>
        /// <param name="owner">The component owning the collection</param>
        public SimChildComponentCollection(SimComponent owner) : base(owner) { }

        /// <summary>
        /// Returns true when a child entry uses the slot
        /// </summary>
        /// <param name="slot">The slot</param>
        /// <returns>True when the slot is taken</returns>
        public bool IsSlotUsed(SimSlot slot)
        {
            return this.Any(x => x.Slot == slot);
        }

        /// <summary>
        /// Finds a slot with the given base that is not used yet. The extensions are made from
        /// <paramref name="extensionFormat"/> (with {0} replaced by 0, 1, 2, ...)
        /// </summary>
        /// <param name="slotBase">The slot base</param>
        /// <param name="extensionFormat">The format of the extension, e.g. "{0}"</param>
        /// <returns>The first free slot</returns>
        public SimSlot FindAvailableSlot(SimTaxonomyEntry slotBase, string extensionFormat = "{0}")
        {
            if (slotBase == null)
                throw new ArgumentNullException(nameof(slotBase));

            for (int i = 0; ; i++)
            {
                var slot = new SimSlot(slotBase, string.Format(extensionFormat, i));
                if (!IsSlotUsed(slot))
                    return slot;
            }
        }

        /// <inheritdoc />
        protected override void CheckAdd(SimChildComponentEntry item)
        {
            if (item.Parent != null)
                throw new ArgumentException("The entry already belongs to a component");
            if (IsSlotUsed(item.Slot))
                throw new ArgumentException(string.Format("The slot {0} is already used in the component", item.Slot));
            if (item.Component != null && item.Component.Factory != null && Owner.Factory != null && item.Component.Factory != Owner.Factory)
                throw new ArgumentException("The component belongs to another project");
            for (var ancestor = Owner; item.Component != null && ancestor != null; ancestor = ancestor.Parent)
            {
                if (ancestor == item.Component)
                    throw new ArgumentException("A component cannot become a child of itself or of its children");
            }
        }

        /// <inheritdoc />
        protected override void OnItemAdded(SimChildComponentEntry item)
        {
            item.Parent = Owner;
            if (item.Component != null)
                Owner.OnChildAdded(item, item.Component);
        }

        /// <inheritdoc />
        protected override void OnItemRemoved(SimChildComponentEntry item)
        {
            if (item.Component != null)
                Owner.OnChildRemoved(item, item.Component);
            item.Parent = null;
        }
    }
}
