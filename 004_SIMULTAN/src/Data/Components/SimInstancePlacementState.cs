namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The state of a placement of an instance
    /// </summary>
    public enum SimInstancePlacementState
    {
        /// <summary>The placement is valid, the target exists</summary>
        Valid = 0,
        /// <summary>The target (geometry) of the placement does not exist (anymore)</summary>
        InstanceTargetMissing = 1,
        /// <summary>The network of the placement does not exist (anymore)</summary>
        MissingNetwork = 2,
        /// <summary>The placement was disconnected directly from its target (e.g., the geometry was deleted)</summary>
        DisconnectedDirectly = 3,
    }
}
