using System;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// A reference from one component (the <see cref="Owner"/>) to another component (the <see cref="Target"/>),
    /// held in a slot. A reference without target is a placeholder
    /// </summary>
    public class SimComponentReference : SimObjectNew
    {
        #region Properties

        /// <summary>
        /// The slot of the reference in the owner
        /// </summary>
        public SimSlot Slot
        {
            get { return slot; }
            set
            {
                if (slot != value || !ReferenceEquals(slot.SlotBase, value.SlotBase))
                {
                    if (!value.IsValid)
                        throw new ArgumentException("The slot of a reference has to be valid");
                    slot = value;
                    NotifyPropertyChanged(nameof(Slot));
                }
            }
        }
        private SimSlot slot;

        /// <summary>
        /// The referenced component. Null when the reference is a placeholder
        /// </summary>
        public SimComponent Target
        {
            get { return target; }
            set
            {
                if (target != value)
                {
                    if (value != null && value == Owner)
                        throw new ArgumentException("A component cannot reference itself");

                    if (Owner != null)
                        target?.RemoveReferencedBy(this);
                    target = value;
                    targetId = value == null ? SimId.Empty : value.Id;
                    if (Owner != null)
                        target?.AddReferencedBy(this);

                    NotifyPropertyChanged(nameof(Target));
                    NotifyPropertyChanged(nameof(TargetId));
                    Owner?.UpdateParameterStates();
                }
            }
        }
        private SimComponent target;

        /// <summary>
        /// The id of the referenced component. Holds the id while loading, before the target is found
        /// </summary>
        public SimId TargetId
        {
            get { return target == null ? targetId : target.Id; }
        }
        private SimId targetId;

        /// <summary>
        /// The component that holds this reference
        /// </summary>
        public SimComponent Owner
        {
            get { return owner; }
            internal set
            {
                if (owner != value)
                {
                    if (owner != null)
                        target?.RemoveReferencedBy(this);
                    owner = value;
                    if (owner != null)
                        target?.AddReferencedBy(this);
                    NotifyPropertyChanged(nameof(Owner));
                }
            }
        }
        private SimComponent owner;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimComponentReference class without target (a placeholder)
        /// </summary>
        /// <param name="slot">The slot</param>
        public SimComponentReference(SimSlot slot) : this(slot, (SimComponent)null) { }

        /// <summary>
        /// Initializes a new instance of the SimComponentReference class
        /// </summary>
        /// <param name="slot">The slot</param>
        /// <param name="target">The referenced component, or null</param>
        public SimComponentReference(SimSlot slot, SimComponent target)
        {
            if (!slot.IsValid)
                throw new ArgumentException("The slot of a reference has to be valid", nameof(slot));
            this.slot = slot;
            this.target = target;
            this.targetId = target == null ? SimId.Empty : target.Id;
        }

        /// <summary>
        /// Initializes a new instance of the SimComponentReference class with the id of the target (used while loading).
        /// The target is found by <see cref="RestoreReferences"/>
        /// </summary>
        /// <param name="slot">The slot</param>
        /// <param name="targetId">The id of the referenced component</param>
        public SimComponentReference(SimSlot slot, SimId targetId)
        {
            this.slot = slot;
            this.targetId = targetId;
        }

        #endregion

        /// <summary>
        /// Looks up the target by its id once all components of the project are loaded
        /// </summary>
        /// <param name="idGenerator">The id generator of the project</param>
        public void RestoreReferences(SimIdGenerator idGenerator)
        {
            if (target == null && targetId != SimId.Empty)
            {
                var found = idGenerator.GetById<SimComponent>(targetId);
                if (found != null)
                    Target = found;
            }
        }
    }
}
