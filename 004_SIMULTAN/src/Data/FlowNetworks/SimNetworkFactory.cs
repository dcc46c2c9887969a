using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SIMULTAN.Data.FlowNetworks
{
    /// <summary>
    /// Manages the flow networks of a project (<see cref="ProjectData.NetworkManager"/>). Adding a network to
    /// <see cref="NetworkRecord"/> hands out the ids of the network and its elements; removing it raises
    /// <see cref="NetworkDeleted"/> and marks the placements of the instances on its elements as missing.
    /// </summary>
    public class SimNetworkFactory : ISimManagedCollection
    {
        #region Properties

        /// <inheritdoc />
        public ProjectData ProjectData { get; }

        /// <summary>
        /// The flow networks on top level
        /// </summary>
        public ObservableCollection<SimFlowNetwork> NetworkRecord { get; }

        #endregion

        #region Events

        /// <summary>
        /// Handler of the <see cref="NetworkDeleted"/> event
        /// </summary>
        /// <param name="sender">The factory</param>
        /// <param name="deletedNetworks">The deleted network and the networks nested in it</param>
        public delegate void NetworkDeletedEventHandler(object sender, IEnumerable<SimFlowNetwork> deletedNetworks);

        /// <summary>
        /// Raised when a network was removed from <see cref="NetworkRecord"/>
        /// </summary>
        public event NetworkDeletedEventHandler NetworkDeleted;

        #endregion

        #region Collection

        private class SimFlowNetworkRecord : ObservableCollection<SimFlowNetwork>
        {
            private readonly SimNetworkFactory owner;

            internal SimFlowNetworkRecord(SimNetworkFactory owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, SimFlowNetwork item)
            {
                CheckAdd(item);
                base.InsertItem(index, item);
                item.Factory = owner;
            }

            protected override void RemoveItem(int index)
            {
                var item = this[index];
                base.RemoveItem(index);
                owner.OnNetworkRemoved(item);
            }

            protected override void SetItem(int index, SimFlowNetwork item)
            {
                CheckAdd(item);
                var old = this[index];
                base.SetItem(index, item);
                owner.OnNetworkRemoved(old);
                item.Factory = owner;
            }

            protected override void ClearItems()
            {
                var old = this.ToList();
                base.ClearItems();
                foreach (var item in old)
                    owner.OnNetworkRemoved(item);
            }

            private static void CheckAdd(SimFlowNetwork item)
            {
                if (item == null)
                    throw new ArgumentNullException(nameof(item));
                if (item.Factory != null || item.Network != null)
                    throw new ArgumentException("The network already belongs to a project or network");
            }
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimNetworkFactory class
        /// </summary>
        /// <param name="projectData">The project data the networks belong to</param>
        public SimNetworkFactory(ProjectData projectData)
        {
            this.ProjectData = projectData;
            this.NetworkRecord = new SimFlowNetworkRecord(this);
        }

        #endregion

        /// <summary>
        /// Creates a network without elements and adds it to <see cref="NetworkRecord"/>
        /// </summary>
        /// <param name="name">The name of the network</param>
        /// <param name="manager">The role of the user that manages the network</param>
        /// <returns>The new network</returns>
        public SimFlowNetwork CreateEmptyNetwork(string name, SimUserRole manager)
        {
            var network = new SimFlowNetwork(name, new SimPoint(0, 0), manager);
            NetworkRecord.Add(network);
            return network;
        }

        private void OnNetworkRemoved(SimFlowNetwork network)
        {
            var deleted = new List<SimFlowNetwork>();
            CollectNetworks(network, deleted);

            network.MarkContentMissing();
            network.Factory = null;
            NetworkDeleted?.Invoke(this, deleted);
        }

        private static void CollectNetworks(SimFlowNetwork network, List<SimFlowNetwork> target)
        {
            target.Add(network);
            foreach (var child in network.ContainedFlowNetworks.Values)
                CollectNetworks(child, target);
        }
    }
}
