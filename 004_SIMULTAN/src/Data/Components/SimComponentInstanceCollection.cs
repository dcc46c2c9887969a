using System;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The instances of a <see cref="SimComponent"/>
    /// </summary>
    public class SimComponentInstanceCollection : SimComponentOwnedCollection<SimComponentInstance>
    {
        /// <summary>
        /// Initializes a new instance of the SimComponentInstanceCollection class
        /// </summary>
        /// <param name="owner">The component owning the collection</param>
        public SimComponentInstanceCollection(SimComponent owner) : base(owner) { }

        /// <inheritdoc />
        protected override void CheckAdd(SimComponentInstance item)
        {
            if (item.Component != null)
                throw new ArgumentException("The instance already belongs to a component");
        }

        /// <inheritdoc />
        protected override void OnItemAdded(SimComponentInstance item)
        {
            Owner.OnInstanceAdded(item);
        }

        /// <inheritdoc />
        protected override void OnItemRemoved(SimComponentInstance item)
        {
            Owner.OnInstanceRemoved(item);
        }
    }
}
