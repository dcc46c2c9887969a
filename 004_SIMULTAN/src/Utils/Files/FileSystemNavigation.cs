using System;
using System.IO;

namespace SIMULTAN.Utils.Files
{
    /// <summary>
    /// Helpers for paths in the file system
    /// </summary>
    public static class FileSystemNavigation
    {
        /// <summary>
        /// Returns True when the child path lies below the parent directory (at any depth). A directory is not its own subdirectory
        /// </summary>
        /// <param name="parentPath">The path of the parent directory</param>
        /// <param name="childPath">The path that is checked</param>
        /// <param name="ignoreCase">When True, the paths are compared without regard to case</param>
        /// <returns>True when childPath is below parentPath</returns>
        public static bool IsSubdirectoryOf(string parentPath, string childPath, bool ignoreCase)
        {
            var comparison = ignoreCase ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture;

            var parent = Path.GetFullPath(parentPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var child = Path.GetFullPath(childPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            return child.Length > parent.Length + 1 &&
                child.StartsWith(parent, comparison) &&
                (child[parent.Length] == Path.DirectorySeparatorChar || child[parent.Length] == Path.AltDirectorySeparatorChar);
        }
    }
}
