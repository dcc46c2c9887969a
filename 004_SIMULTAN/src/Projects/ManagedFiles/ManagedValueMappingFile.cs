using SIMULTAN.Serializer.ValueMappings;
using System.IO;

namespace SIMULTAN.Projects.ManagedFiles
{
    /// <summary>
    /// The file with the value mappings of a project (read after the value fields they map)
    /// </summary>
    internal class ManagedValueMappingFile : ManagedDataFile
    {
        /// <summary>
        /// Initializes a new instance of the ManagedValueMappingFile class
        /// </summary>
        /// <param name="owner">The collection this file belongs to</param>
        /// <param name="file">The file</param>
        internal ManagedValueMappingFile(ManagedFileCollection owner, FileInfo file) : base(owner, file) { }

        /// <inheritdoc />
        public override void Save()
        {
            ValueMappingSerializer.Write(this.File, this.Owner.Project.AllProjectDataManagers.ValueMappings);
        }

        /// <inheritdoc />
        public override void Open()
        {
            this.File.Refresh();
            if (this.File.Exists)
                ValueMappingSerializer.Read(this.File, this.Owner.Project.AllProjectDataManagers.ValueMappings);
        }
    }
}
