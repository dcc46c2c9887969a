using SIMULTAN.Data.Taxonomy;
using System;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The place of a child component (or of a referenced component) in its parent: a taxonomy entry (the slot base)
    /// and an extension that tells apart several slots with the same base
    /// </summary>
    public struct SimSlot : IEquatable<SimSlot>
    {
        #region Properties

        /// <summary>
        /// The slot base (a taxonomy entry, e.g., the default slot "undefined")
        /// </summary>
        public SimTaxonomyEntryReference SlotBase { get; }

        /// <summary>
        /// The extension of the slot. Empty when the slot has none
        /// </summary>
        public string SlotExtension { get; }

        /// <summary>
        /// A slot that is not a valid slot. Used as target to take components out of their parents
        /// </summary>
        public static SimSlot Invalid => new SimSlot();

        /// <summary>
        /// True when the slot has a base
        /// </summary>
        public bool IsValid => SlotBase != null && SlotBase.Target != null;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimSlot struct
        /// </summary>
        /// <param name="slotBase">The slot base</param>
        /// <param name="slotExtension">The slot extension</param>
        public SimSlot(SimTaxonomyEntryReference slotBase, string slotExtension)
        {
            if (slotBase == null)
                throw new ArgumentNullException(nameof(slotBase));
            this.SlotBase = slotBase;
            this.SlotExtension = slotExtension ?? string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the SimSlot struct
        /// </summary>
        /// <param name="slotBase">The taxonomy entry of the slot base</param>
        /// <param name="slotExtension">The slot extension</param>
        public SimSlot(SimTaxonomyEntry slotBase, string slotExtension)
            : this(new SimTaxonomyEntryReference(slotBase), slotExtension) { }

        /// <summary>
        /// Initializes a new instance of the SimSlot struct as a copy of another slot, with its own reference to the
        /// slot base
        /// </summary>
        /// <param name="original">The slot to copy</param>
        public SimSlot(SimSlot original)
        {
            this.SlotBase = original.SlotBase == null ? null : new SimTaxonomyEntryReference(original.SlotBase.Target);
            this.SlotExtension = original.SlotExtension;
        }

        #endregion

        #region Equality

        /// <summary>
        /// Two slots are equal when they have the same base entry and the same extension
        /// </summary>
        /// <param name="other">The slot to compare with</param>
        /// <returns>True when both slots are equal</returns>
        public bool Equals(SimSlot other)
        {
            return SlotBase?.Target == other.SlotBase?.Target && (SlotExtension ?? string.Empty) == (other.SlotExtension ?? string.Empty);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is SimSlot other && Equals(other);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return ((SlotBase?.Target?.GetHashCode() ?? 0) * 397) ^ (SlotExtension ?? string.Empty).GetHashCode();
        }

        /// <summary>
        /// Compares two slots
        /// </summary>
        /// <param name="lhs">First slot</param>
        /// <param name="rhs">Second slot</param>
        /// <returns>True when both slots are equal</returns>
        public static bool operator ==(SimSlot lhs, SimSlot rhs)
        {
            return lhs.Equals(rhs);
        }

        /// <summary>
        /// Compares two slots
        /// </summary>
        /// <param name="lhs">First slot</param>
        /// <param name="rhs">Second slot</param>
        /// <returns>True when the slots differ</returns>
        public static bool operator !=(SimSlot lhs, SimSlot rhs)
        {
            return !lhs.Equals(rhs);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            if (!IsValid)
                return string.Empty;
            if (string.IsNullOrEmpty(SlotExtension))
                return SlotBase.Target.Key;
            return SlotBase.Target.Key + "_" + SlotExtension;
        }

        #endregion
    }
}
