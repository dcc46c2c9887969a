using SIMULTAN.Serializer.MultiValues;
using System.IO;

namespace SIMULTAN.Projects.ManagedFiles
{
    /// <summary>
    /// The file with the value fields of a project
    /// </summary>
    internal class ManagedMultiValueFile : ManagedDataFile
    {
        /// <summary>
        /// Initializes a new instance of the ManagedMultiValueFile class
        /// </summary>
        /// <param name="owner">The collection this file belongs to</param>
        /// <param name="file">The file</param>
        internal ManagedMultiValueFile(ManagedFileCollection owner, FileInfo file) : base(owner, file) { }

        /// <inheritdoc />
        public override void Save()
        {
            MultiValueSerializer.Write(this.File, this.Owner.Project.AllProjectDataManagers.ValueManager);
        }

        /// <inheritdoc />
        public override void Open()
        {
            this.File.Refresh();
            if (this.File.Exists)
                MultiValueSerializer.Read(this.File, this.Owner.Project.AllProjectDataManagers.ValueManager, true);
        }
    }
}
