namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The state of an instance (or of all instances of a component)
    /// </summary>
    public struct SimInstanceState
    {
        /// <summary>
        /// True when the instance is placed on an existing object
        /// </summary>
        public bool IsRealized { get; }
        /// <summary>
        /// The connection state of the instance
        /// </summary>
        public SimInstanceConnectionState ConnectionState { get; }

        /// <summary>
        /// Initializes a new instance of the SimInstanceState struct
        /// </summary>
        /// <param name="isRealized">True when the instance is placed on an existing object</param>
        /// <param name="connectionState">The connection state</param>
        public SimInstanceState(bool isRealized, SimInstanceConnectionState connectionState = SimInstanceConnectionState.Unknown)
        {
            this.IsRealized = isRealized;
            this.ConnectionState = connectionState;
        }
    }
}
