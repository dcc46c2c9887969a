using SIMULTAN.Serializer.DXF;
using System.IO;

namespace SIMULTAN.Projects.ManagedFiles
{
    /// <summary>
    /// The file with the data mapping tools of a project (read after the components and parameters they map)
    /// </summary>
    internal class ManagedDataMappingFile : ManagedDataFile
    {
        /// <summary>
        /// Initializes a new instance of the ManagedDataMappingFile class
        /// </summary>
        /// <param name="owner">The collection this file belongs to</param>
        /// <param name="file">The file</param>
        internal ManagedDataMappingFile(ManagedFileCollection owner, FileInfo file) : base(owner, file) { }

        /// <inheritdoc />
        public override void Save()
        {
            ExcelDxfIO.Write(this.File, this.Owner.Project.AllProjectDataManagers);
        }

        /// <inheritdoc />
        public override void Open()
        {
            this.File.Refresh();
            if (this.File.Exists)
                ExcelDxfIO.Read(this.File, this.Owner.Project.AllProjectDataManagers);
        }
    }
}
