using SIMULTAN.Data.SimMath;

namespace SIMULTAN.Data.FlowNetworks
{
    /// <summary>
    /// A node of a <see cref="SimFlowNetwork"/>, joined to other nodes by <see cref="SimFlowNetworkEdge"/>s
    /// </summary>
    public class SimFlowNetworkNode : SimFlowNetworkElement
    {
        /// <summary>
        /// Position of the node in the network editor
        /// </summary>
        public SimPoint Position
        {
            get { return position; }
            set
            {
                if (position != value)
                {
                    position = value;
                    NotifyPropertyChanged(nameof(Position));
                }
            }
        }
        private SimPoint position;

        /// <summary>
        /// Initializes a new instance of the SimFlowNetworkNode class
        /// </summary>
        /// <param name="name">The name of the node</param>
        /// <param name="position">The position of the node</param>
        internal SimFlowNetworkNode(string name, SimPoint position) : base(name)
        {
            this.position = position;
        }
    }
}
