using SIMULTAN.Serializer.Networks;
using System.IO;

namespace SIMULTAN.Projects.ManagedFiles
{
    /// <summary>
    /// The file with the networks (flow networks and SimNetworks) of a project (read before the components, whose instances are placed in them)
    /// </summary>
    internal class ManagedNetworkFile : ManagedDataFile
    {
        /// <summary>
        /// Initializes a new instance of the ManagedNetworkFile class
        /// </summary>
        /// <param name="owner">The collection this file belongs to</param>
        /// <param name="file">The file</param>
        internal ManagedNetworkFile(ManagedFileCollection owner, FileInfo file) : base(owner, file) { }

        /// <inheritdoc />
        public override void Save()
        {
            NetworkSerializer.Write(this.File, this.Owner.Project.AllProjectDataManagers.NetworkManager.NetworkRecord, this.Owner.Project.AllProjectDataManagers.SimNetworks);
        }

        /// <inheritdoc />
        public override void Open()
        {
            this.File.Refresh();
            if (this.File.Exists)
                NetworkSerializer.Read(this.File, this.Owner.Project.AllProjectDataManagers.NetworkManager, this.Owner.Project.AllProjectDataManagers.SimNetworks);
        }
    }
}
