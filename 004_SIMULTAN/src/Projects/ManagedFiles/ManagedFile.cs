using System.IO;

namespace SIMULTAN.Projects.ManagedFiles
{
    /// <summary>
    /// A file in the unpack folder of a project that is managed by the project
    /// </summary>
    public abstract class ManagedFile
    {
        #region Properties

        /// <summary>
        /// The file
        /// </summary>
        public FileInfo File { get; }

        /// <summary>
        /// The collection (and with it the project) this file belongs to
        /// </summary>
        public ManagedFileCollection Owner { get; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the ManagedFile class
        /// </summary>
        /// <param name="owner">The collection this file belongs to</param>
        /// <param name="file">The file</param>
        protected ManagedFile(ManagedFileCollection owner, FileInfo file)
        {
            this.Owner = owner;
            this.File = file;
        }
    }
}
