using System;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The kinds of objects a component may be placed on (instantiated in)
    /// </summary>
    [Flags]
    public enum SimInstanceType
    {
        /// <summary>The component has no instances</summary>
        None = 0,
        /// <summary>Placed on a geometric vertex</summary>
        Vertex = 1 << 0,
        /// <summary>Placed on a geometric edge</summary>
        Edge = 1 << 1,
        /// <summary>Placed on a geometric face</summary>
        Face = 1 << 2,
        /// <summary>Placed on a geometric volume</summary>
        Volume = 1 << 3,
        /// <summary>Describes the area of faces (placed on faces)</summary>
        Area = 1 << 4,
        /// <summary>Describes the inside of volumes (placed on volumes)</summary>
        Inside = 1 << 5,
        /// <summary>Describes a built structure (e.g., a wall construction) placed on faces</summary>
        BuiltStructure = 1 << 6,
        /// <summary>Placed on a building of the site planner</summary>
        SiteplannerBuilding = 1 << 7,
        /// <summary>Placed on a node of a (flow) network</summary>
        SimulationNetworkNode = 1 << 8,
        /// <summary>Placed on an edge of a (flow) network</summary>
        SimulationNetworkEdge = 1 << 9,
        /// <summary>Placed on a block of a simulation network</summary>
        SimulationNetworkBlock = 1 << 10,
        /// <summary>Placed on an in-port of a simulation network</summary>
        InPort = 1 << 11,
        /// <summary>Placed on an out-port of a simulation network</summary>
        OutPort = 1 << 12,

        /// <summary>All geometric placement kinds</summary>
        AllGeometry = Vertex | Edge | Face | Volume | Area | Inside | BuiltStructure,
        /// <summary>All network placement kinds</summary>
        AllNetwork = SimulationNetworkNode | SimulationNetworkEdge | SimulationNetworkBlock | InPort | OutPort,
    }
}
