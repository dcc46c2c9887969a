using System;
using System.Collections.Generic;

namespace SIMULTAN.Exceptions
{
    /// <summary>
    /// Why a file of a project could not be processed
    /// </summary>
    public enum ProjectErrorCode
    {
        /// <summary>
        /// The file does not exist. The third item of the error entry is null
        /// </summary>
        FileNotFoundError,
        /// <summary>
        /// The file is locked by other processes. The third item of the error entry is the List&lt;Process&gt; of these processes
        /// </summary>
        FileLockedError,
        /// <summary>
        /// Another IO error. The third item of the error entry is the Exception
        /// </summary>
        IOError,
    }

    /// <summary>
    /// Thrown when files of a project could not be deleted (e.g., while closing the project)
    /// </summary>
    public class ProjectFileDeleteException : Exception
    {
        /// <summary>
        /// The files that could not be deleted: path, error code and details (see <see cref="ProjectErrorCode"/>)
        /// </summary>
        public List<(string, ProjectErrorCode, object)> Files { get; }

        /// <summary>
        /// Initializes a new instance of the ProjectFileDeleteException class
        /// </summary>
        /// <param name="files">The files that could not be deleted</param>
        public ProjectFileDeleteException(IEnumerable<(string, ProjectErrorCode, object)> files)
            : base("Some files of the project could not be deleted")
        {
            this.Files = new List<(string, ProjectErrorCode, object)>(files);
        }
    }
}
