using System;
using ParameterStructure.Geometry;

namespace SIMULTAN.UI.Controls.TypeEditors
{
    /// <summary>
    /// A combination of the GeometryRelationState and wether it connects to the graph network
    /// </summary>
    public class GeometryRelationAndNetworkState
    {
        /// <summary>
        /// The geometry connection state
        /// </summary>
        public GeometryRelationState GeometryState
        {
            get;
            set;
        }

        /// <summary>
        /// True, if the parameter connects to the network (i.e. is part of the network)
        /// </summary>
        public bool IsNetworkConnected
        {
            get;
            set;
        }

        /// <summary>
        /// A network-connected state is expected to carry the CONNECTS type; the assertion only
        /// runs in debug builds, so release builds accept any combination.
        /// </summary>
        public GeometryRelationAndNetworkState(GeometryRelationState state, bool isBoundToNW)
        {
            this.GeometryState = state;
            this.IsNetworkConnected = isBoundToNW;

            // Checked after both properties are set so the assertion sees the final values.
            if (this.IsNetworkConnected) System.Diagnostics.Debug.Assert(this.GeometryState.Type == GeometryRelationType.CONNECTS);
        }
    }
}
