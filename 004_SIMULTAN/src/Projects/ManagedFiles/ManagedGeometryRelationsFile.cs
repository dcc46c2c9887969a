using SIMULTAN.Serializer.SimGeo;
using System.IO;

namespace SIMULTAN.Projects.ManagedFiles
{
    /// <summary>
    /// The file with the relations between geometries of a project
    /// </summary>
    internal class ManagedGeometryRelationsFile : ManagedDataFile
    {
        /// <summary>
        /// Initializes a new instance of the ManagedGeometryRelationsFile class
        /// </summary>
        /// <param name="owner">The collection this file belongs to</param>
        /// <param name="file">The file</param>
        internal ManagedGeometryRelationsFile(ManagedFileCollection owner, FileInfo file) : base(owner, file) { }

        /// <inheritdoc />
        public override void Save()
        {
            SimGeometryRelationSerializer.Write(this.File, this.Owner.Project.AllProjectDataManagers.GeometryRelations);
        }

        /// <inheritdoc />
        public override void Open()
        {
            this.File.Refresh();
            if (this.File.Exists)
                SimGeometryRelationSerializer.Read(this.File, this.Owner.Project.AllProjectDataManagers.GeometryRelations);
        }
    }
}
