using SIMULTAN.Data.Components;

namespace SIMULTAN.UI.Controls.TypeEditors
{
	/// <summary>
    /// Holds information about a components instance state
    /// </summary>
	public class ComponentInstanceState
    {
        /// <summary>
        /// Gets the instance type.
        /// If not testing for network connections this equals the types of the component instances that are placed in the project
        /// If testing for network conncetions aswell this is the OR value of all networks that contains the component
        /// </summary>
        public SimInstanceType InstanceType { get; private set; }

        /// <summary>
        /// Gets the types that a realized for this component
        /// Always 0 if network connections are not tested.
        /// </summary>
        public SimInstanceType RealizedTypes { get; private set; }

        /// <summary>
        /// Gets the networks that contain an instance that is connected to this component the 3d viewport
        /// Always 0 if network connections are not tested.
        /// </summary>
        public SimInstanceType NetworkConnectedTypes { get; private set; }

        /// <summary>
        /// Gets the flag that decribes if any instance caused an error. 
        /// </summary>
        public bool HasErrors { get; private set; }

		/// <summary>
		/// Determines if this is a complete
		/// instance state or if the state was built from only one instance
		/// </summary>
		public bool IsPartial { get; }

		/// <summary>
		/// Creates a new ComponentInstanceState
		/// </summary>
		/// <param name="instanceType">The instance types that are placed in the project</param>
		/// <param name="realizedTypes">The instance types that are realized by the ComponentInstances</param>
		/// <param name="networkConnectedTypes">The instance types that are connected to the <see cref="SimComponent"/> in the 3D viewport</param>
		/// <param name="hasErrors">Determines weather the state has errors</param>
		/// <param name="isPartial">Determines if this is a partial 
		/// <see cref="ComponentInstanceState"/></param>
		public ComponentInstanceState(SimInstanceType instanceType, SimInstanceType realizedTypes, SimInstanceType networkConnectedTypes,
			bool hasErrors, bool isPartial)
        {
            this.InstanceType = instanceType;
            this.RealizedTypes = realizedTypes;
            this.NetworkConnectedTypes = networkConnectedTypes;
            this.HasErrors = hasErrors;
            this.IsPartial = isPartial;
        }

        /// <summary>
        /// Creates a new ComponentInstanceState by testing network connections
        /// </summary>
        /// <param name="component">The component</param>
        public ComponentInstanceState(SimComponent component)
        {
            // Flags and the error state accumulate across all instances. HasErrors is set if any
            // placement of any instance is not Valid.
            foreach (var instance in component.Instances)
            {
                FromInstance(instance);
            }

            // This replaces the union computed in FromInstance with the component's own
            // InstanceType.
            this.InstanceType = component.InstanceType;
        }

        /// <summary>
        /// Creates a new ComponentInstanceState by testing network connections
        /// </summary>
        /// <param name="instance">The instance</param>
        public ComponentInstanceState(SimComponentInstance instance)
        {
            FromInstance(instance);
        }

        private void FromInstance(SimComponentInstance instance)
        {
            foreach (var placement in instance.Placements)
            {
                switch (placement)
                {
                    // Network and legacy network placements both count as network-connected.
                    // Geometry placements count as realized. Other placement kinds add no type
                    // flags but are still checked for errors.
                    case SimInstancePlacementNetwork _:
                        NetworkConnectedTypes |= placement.InstanceType;
                        break;
                    case SimInstancePlacementSimNetwork _: //Legacy Network
                        NetworkConnectedTypes |= placement.InstanceType;
                        break;
                    case SimInstancePlacementGeometry _:
                        RealizedTypes |= placement.InstanceType;
                        break;
                }

                // Any state other than Valid marks errors. The flag is never reset once set.
                if (placement.State != SimInstancePlacementState.Valid)
                {
                    HasErrors = true;
                }
            }

            // This is recomputed from the running totals, so after several instances it is their
            // union. Example: a network placement of type A and a geometry placement of type B
            // give A | B.
            InstanceType = NetworkConnectedTypes | RealizedTypes;
        }
    }
}
