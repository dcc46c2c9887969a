using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SIMULTAN.Data.Taxonomy;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Helpers for editing components
    /// </summary>
    public static class ComponentManagement
    {
        /// <summary>
        /// Finds a slot for a new reference of a component that is not used by any of its references yet.
        /// The slot extensions are numbered 0, 1, 2, ...; for each number the slot bases are tried in the given order
        /// </summary>
        /// <param name="component">The component which gets the reference</param>
        /// <param name="slotBases">The slot bases to choose from. Has to contain at least one entry</param>
        /// <returns>The first free slot</returns>
        public static SimSlot FindAvailableReferenceSlot(SimComponent component, IList<SimTaxonomyEntry> slotBases)
        {
            if (component == null)
                throw new ArgumentNullException(nameof(component));
            if (slotBases == null)
                throw new ArgumentNullException(nameof(slotBases));
            if (slotBases.Count == 0 || slotBases.Any(x => x == null))
                throw new ArgumentException("At least one slot base is needed, and none may be null", nameof(slotBases));

            for (int i = 0; ; i++)
            {
                foreach (var slotBase in slotBases)
                {
                    var slot = new SimSlot(slotBase, i.ToString(CultureInfo.InvariantCulture));
                    if (!component.ReferencedComponents.Any(x => x.Slot == slot))
                        return slot;
                }
            }
        }
    }
}
