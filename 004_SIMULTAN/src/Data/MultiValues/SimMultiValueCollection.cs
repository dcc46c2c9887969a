using SIMULTAN.Data.Components;
using SIMULTAN.Projects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.MultiValues
{
    /// <summary>
    /// Holds the value fields (<see cref="SimMultiValue"/>) of a project. Adding a field sets its
    /// <see cref="SimObjectNew{TFactory}.Factory"/> and hands out its id, removing a field frees both again
    /// </summary>
    public class SimMultiValueCollection : SimFactoryCollection<SimMultiValue, SimMultiValueCollection>
    {
        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimMultiValueCollection class
        /// </summary>
        /// <param name="owner">The project data this collection belongs to</param>
        public SimMultiValueCollection(ProjectData owner) : base(owner, "value field") { }

        #endregion

        /// <summary>
        /// Removes all value fields of <paramref name="pool"/> that are part of this collection and to which no
        /// parameter of the components (and their subcomponents) points
        /// </summary>
        /// <param name="components">The components whose parameters are searched for value pointers</param>
        /// <param name="pool">The value fields which may be removed</param>
        public void RemoveUnused(SimComponentCollection components, IEnumerable<SimMultiValue> pool)
        {
            if (components == null)
                throw new ArgumentNullException(nameof(components));
            if (pool == null)
                throw new ArgumentNullException(nameof(pool));

            var unused = new HashSet<SimMultiValue>(pool.Where(x => x != null && x.Factory == this));
            foreach (var component in components)
                RemoveUsedFields(component, unused);

            foreach (var field in unused)
                this.Remove(field);
        }

        private static void RemoveUsedFields(SimComponent component, HashSet<SimMultiValue> unused)
        {
            if (component == null)
                return;

            foreach (var parameter in component.Parameters)
            {
                if (parameter.ValueSource is SimMultiValueParameterSource source)
                    unused.Remove(source.ValueField);
            }

            foreach (var child in component.Components)
                RemoveUsedFields(child.Component, unused);
        }
    }
}
