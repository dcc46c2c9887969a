using System;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The parameters of a <see cref="SimComponent"/>.
    /// Adding a parameter of another component moves it
    /// </summary>
    public class SimComponentParameterCollection : SimComponentOwnedCollection<SimBaseParameter>
    {
        /// <summary>
        /// Initializes a new instance of the SimComponentParameterCollection class
        /// </summary>
        /// <param name="owner">The component owning the collection</param>
        public SimComponentParameterCollection(SimComponent owner) : base(owner) { }

        /// <inheritdoc />
        protected override void CheckAdd(SimBaseParameter item)
        {
            if (item.Component == Owner)
                throw new ArgumentException("The parameter already belongs to the component");

            // A parameter of another component is moved
            if (item.Component != null)
                item.Component.Parameters.Remove(item);
        }

        /// <inheritdoc />
        protected override void OnItemAdded(SimBaseParameter item)
        {
            Owner.OnParameterAdded(item);
        }

        /// <inheritdoc />
        protected override void OnItemRemoved(SimBaseParameter item)
        {
            Owner.OnParameterRemoved(item);
        }
    }
}
