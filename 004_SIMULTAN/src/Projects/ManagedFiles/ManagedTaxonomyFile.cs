using SIMULTAN.Serializer.Taxonomy;
using System.IO;

namespace SIMULTAN.Projects.ManagedFiles
{
    /// <summary>
    /// The file with the taxonomies of a project. After reading, the default taxonomies are restored
    /// </summary>
    internal class ManagedTaxonomyFile : ManagedDataFile
    {
        /// <summary>
        /// Initializes a new instance of the ManagedTaxonomyFile class
        /// </summary>
        /// <param name="owner">The collection this file belongs to</param>
        /// <param name="file">The file</param>
        internal ManagedTaxonomyFile(ManagedFileCollection owner, FileInfo file) : base(owner, file) { }

        /// <inheritdoc />
        public override void Save()
        {
            TaxonomySerializer.Write(this.File, this.Owner.Project.AllProjectDataManagers.Taxonomies);
        }

        /// <inheritdoc />
        public override void Open()
        {
            this.File.Refresh();
            if (this.File.Exists)
                TaxonomySerializer.Read(this.File, this.Owner.Project.AllProjectDataManagers.Taxonomies, true);

            // The data read next (e.g., the slots of components) may refer to the default taxonomies
            this.Owner.Project.AllProjectDataManagers.Taxonomies.RestoreDefaultTaxonomies();
        }
    }
}
