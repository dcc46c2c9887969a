using System.IO;

namespace SIMULTAN.Projects.ManagedFiles
{
    /// <summary>
    /// A file in the unpack folder of a project that holds one part of the project's data (written on save, read on open)
    /// </summary>
    internal abstract class ManagedDataFile : ManagedFile
    {
        /// <summary>
        /// Initializes a new instance of the ManagedDataFile class
        /// </summary>
        /// <param name="owner">The collection this file belongs to</param>
        /// <param name="file">The file</param>
        protected ManagedDataFile(ManagedFileCollection owner, FileInfo file) : base(owner, file) { }

        /// <summary>
        /// Writes the part of the project data into the file
        /// </summary>
        public abstract void Save();

        /// <summary>
        /// Reads the part of the project data from the file into the data managers. Does nothing when the file does
        /// not exist (the part is empty)
        /// </summary>
        public abstract void Open();
    }
}
