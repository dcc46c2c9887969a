namespace SIMULTAN.Data.FlowNetworks
{
    /// <summary>
    /// A directed edge of a <see cref="SimFlowNetwork"/> from <see cref="Start"/> to <see cref="End"/>
    /// </summary>
    public class SimFlowNetworkEdge : SimFlowNetworkElement
    {
        /// <summary>
        /// The node the edge starts at (the flow leaves it)
        /// </summary>
        public SimFlowNetworkNode Start { get; }

        /// <summary>
        /// The node the edge ends at (the flow enters it)
        /// </summary>
        public SimFlowNetworkNode End { get; }

        /// <summary>
        /// Initializes a new instance of the SimFlowNetworkEdge class
        /// </summary>
        /// <param name="name">The name of the edge</param>
        /// <param name="start">The start node</param>
        /// <param name="end">The end node</param>
        internal SimFlowNetworkEdge(string name, SimFlowNetworkNode start, SimFlowNetworkNode end) : base(name)
        {
            this.Start = start;
            this.End = end;
        }
    }
}
