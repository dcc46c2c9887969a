using System;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The calculations of a <see cref="SimComponent"/>
    /// </summary>
    public class SimCalculationCollection : SimComponentOwnedCollection<SimCalculation>
    {
        /// <summary>
        /// Initializes a new instance of the SimCalculationCollection class
        /// </summary>
        /// <param name="owner">The component owning the collection</param>
        public SimCalculationCollection(SimComponent owner) : base(owner) { }

        /// <inheritdoc />
        protected override void CheckAdd(SimCalculation item)
        {
            if (item.Component != null)
                throw new ArgumentException("The calculation already belongs to a component");
        }

        /// <inheritdoc />
        protected override void OnItemAdded(SimCalculation item)
        {
            Owner.OnCalculationAdded(item);
        }

        /// <inheritdoc />
        protected override void OnItemRemoved(SimCalculation item)
        {
            Owner.OnCalculationRemoved(item);
        }
    }
}
