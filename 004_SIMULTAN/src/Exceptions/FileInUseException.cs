using System;
using System.IO;

namespace SIMULTAN.Exceptions
{
    /// <summary>
    /// Thrown when a file can not be opened because another process uses it
    /// </summary>
    public class FileInUseException : IOException
    {
        /// <summary>
        /// The file that is in use
        /// </summary>
        public FileInfo File { get; }

        /// <summary>
        /// Initializes a new instance of the FileInUseException class
        /// </summary>
        /// <param name="file">The file that is in use</param>
        /// <param name="innerException">The exception thrown while opening the file</param>
        public FileInUseException(FileInfo file, Exception innerException = null)
            : base(string.Format("The file {0} is used by another process", file?.FullName), innerException)
        {
            this.File = file;
        }
    }
}
