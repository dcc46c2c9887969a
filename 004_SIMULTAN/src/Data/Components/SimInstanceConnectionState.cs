namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Whether the geometry of an instance is connected to the component
    /// </summary>
    public enum SimInstanceConnectionState
    {
        /// <summary>The state is not known yet</summary>
        Unknown = 0,
        /// <summary>The instance has no connection</summary>
        NoConnection = 1,
        /// <summary>The instance is connected to its geometry</summary>
        Connected = 2,
        /// <summary>The connection to the geometry failed (e.g., the geometry file is missing)</summary>
        ConnectionFailed = 3,
        /// <summary>The instance is known to be disconnected</summary>
        DisconnectionKnown = 4,
    }
}
