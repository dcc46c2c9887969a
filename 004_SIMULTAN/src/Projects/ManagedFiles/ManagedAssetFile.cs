using SIMULTAN.Serializer.Assets;
using System.IO;

namespace SIMULTAN.Projects.ManagedFiles
{
    /// <summary>
    /// The file with the resources (assets) of a project
    /// </summary>
    internal class ManagedAssetFile : ManagedDataFile
    {
        /// <summary>
        /// Initializes a new instance of the ManagedAssetFile class
        /// </summary>
        /// <param name="owner">The collection this file belongs to</param>
        /// <param name="file">The file</param>
        internal ManagedAssetFile(ManagedFileCollection owner, FileInfo file) : base(owner, file) { }

        /// <inheritdoc />
        public override void Save()
        {
            AssetSerializer.Write(this.File, this.Owner.Project.AllProjectDataManagers.AssetManager);
        }

        /// <inheritdoc />
        public override void Open()
        {
            this.File.Refresh();
            if (this.File.Exists)
                AssetSerializer.Read(this.File, this.Owner.Project.AllProjectDataManagers.AssetManager, this.Owner.Project.AllProjectDataManagers.Taxonomies);
        }
    }
}
