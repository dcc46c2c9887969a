using SIMULTAN.Serializer.Components;
using System.IO;

namespace SIMULTAN.Projects.ManagedFiles
{
    /// <summary>
    /// The file with the components of a project (read after the taxonomies, value fields and resources they refer to)
    /// </summary>
    internal class ManagedComponentFile : ManagedDataFile
    {
        /// <summary>
        /// Initializes a new instance of the ManagedComponentFile class
        /// </summary>
        /// <param name="owner">The collection this file belongs to</param>
        /// <param name="file">The file</param>
        internal ManagedComponentFile(ManagedFileCollection owner, FileInfo file) : base(owner, file) { }

        /// <inheritdoc />
        public override void Save()
        {
            ComponentSerializer.Write(this.File, this.Owner.Project.AllProjectDataManagers.Components);
        }

        /// <inheritdoc />
        public override void Open()
        {
            this.File.Refresh();
            if (this.File.Exists)
                ComponentSerializer.Read(this.File, this.Owner.Project.AllProjectDataManagers.Components, true);
        }
    }
}
