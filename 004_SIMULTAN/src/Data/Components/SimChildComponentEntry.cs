using System;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// An entry in the <see cref="SimComponent.Components"/> of a component: a slot that may hold a child component.
    /// An entry without component is a placeholder for a child
    /// </summary>
    public class SimChildComponentEntry : SimObjectNew
    {
        #region Properties

        /// <summary>
        /// The slot of the child in the parent. Has to be unique in the parent
        /// </summary>
        public SimSlot Slot
        {
            get { return slot; }
            set
            {
                if (slot != value || !ReferenceEquals(slot.SlotBase, value.SlotBase))
                {
                    if (!value.IsValid)
                        throw new ArgumentException("The slot of a child entry has to be valid");
                    if (Parent != null && value != slot && Parent.Components.IsSlotUsed(value))
                        throw new ArgumentException(string.Format("The slot {0} is already used in the parent", value));

                    slot = value;
                    NotifyPropertyChanged(nameof(Slot));
                }
            }
        }
        private SimSlot slot;

        /// <summary>
        /// The child component. Null when the entry is a placeholder
        /// </summary>
        public SimComponent Component
        {
            get { return component; }
            set
            {
                if (component != value)
                {
                    var old = component;
                    component = value;

                    if (old != null)
                        Parent?.OnChildRemoved(this, old);
                    if (component != null)
                        Parent?.OnChildAdded(this, component);

                    NotifyPropertyChanged(nameof(Component));
                }
            }
        }
        private SimComponent component;

        /// <summary>
        /// The component holding this entry
        /// </summary>
        public SimComponent Parent
        {
            get { return parent; }
            internal set
            {
                if (parent != value)
                {
                    parent = value;
                    NotifyPropertyChanged(nameof(Parent));
                }
            }
        }
        private SimComponent parent;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimChildComponentEntry class without child (a placeholder)
        /// </summary>
        /// <param name="slot">The slot</param>
        public SimChildComponentEntry(SimSlot slot) : this(slot, null) { }

        /// <summary>
        /// Initializes a new instance of the SimChildComponentEntry class
        /// </summary>
        /// <param name="slot">The slot</param>
        /// <param name="component">The child component, or null</param>
        public SimChildComponentEntry(SimSlot slot, SimComponent component)
        {
            if (!slot.IsValid)
                throw new ArgumentException("The slot of a child entry has to be valid", nameof(slot));

            this.slot = slot;
            this.component = component;
        }

        #endregion
    }
}
