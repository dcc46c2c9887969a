using SIMULTAN.Data.Assets;
using System.IO;

namespace SIMULTAN.Projects.ManagedFiles
{
    /// <summary>
    /// A geometry file (.simgeo) of a project. Geometry files are resources: the geometry viewer writes them while
    /// the project is open, and they are stored in the project file as they are
    /// </summary>
    public class ManagedGeometryFile : ManagedFile
    {
        /// <summary>
        /// The resource of the geometry file
        /// </summary>
        public ResourceFileEntry Resource { get; }

        /// <summary>
        /// Initializes a new instance of the ManagedGeometryFile class
        /// </summary>
        /// <param name="owner">The collection this file belongs to</param>
        /// <param name="resource">The resource of the geometry file</param>
        internal ManagedGeometryFile(ManagedFileCollection owner, ResourceFileEntry resource)
            : base(owner, new FileInfo(resource.CurrentFullPath))
        {
            this.Resource = resource;
        }
    }
}
