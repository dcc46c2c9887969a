using System;

namespace SIMULTAN.Utils.Files
{
    /// <summary>
    /// Thrown when a path can not be used, e.g. because it is empty, contains invalid characters or is not absolute
    /// </summary>
    public class InvalidPathException : ArgumentException
    {
        /// <summary>
        /// The path that can not be used
        /// </summary>
        public string Path { get; }

        /// <summary>
        /// Initializes a new instance of the InvalidPathException class
        /// </summary>
        /// <param name="path">The path that can not be used</param>
        public InvalidPathException(string path)
            : base(string.Format("The path \"{0}\" is not a valid absolute path", path))
        {
            this.Path = path;
        }
    }
}
