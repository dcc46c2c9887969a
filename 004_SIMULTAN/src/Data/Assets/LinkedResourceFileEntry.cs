using SIMULTAN.Data.Users;
using System.IO;
using System.Linq;

namespace SIMULTAN.Data.Assets
{
    /// <summary>
    /// A file outside of the project. The file is looked for in the resource directories of the asset manager
    /// (<see cref="AssetManager.PathsToResourceFiles"/>), so that the project works on computers where the resource
    /// directories are in other places
    /// </summary>
    public class LinkedResourceFileEntry : ResourceFileEntry
    {
        /// <summary>
        /// The path of the file relative to the resource directory it lies in
        /// </summary>
        public override string CurrentRelativePath => relativePath;
        private string relativePath;

        /// <summary>
        /// The full path of the file in the first resource directory which contains it, "?" when no resource directory
        /// contains it
        /// </summary>
        public override string CurrentFullPath
        {
            get
            {
                if (Manager != null)
                {
                    var found = Manager.PathsToResourceFiles
                        .Select(x => Path.Combine(x, relativePath))
                        .FirstOrDefault(x => File.Exists(x));
                    if (found != null)
                        return found;
                }
                return "?";
            }
        }

        /// <summary>
        /// Initializes a new instance of the LinkedResourceFileEntry class
        /// </summary>
        /// <param name="key">The key of the resource</param>
        /// <param name="relativePath">The path of the file relative to the resource directory it lies in</param>
        /// <param name="userWithWritingAccess">The role which may change the file</param>
        public LinkedResourceFileEntry(int key, string relativePath, SimUserRole userWithWritingAccess)
            : base(key, Path.GetFileName(relativePath), userWithWritingAccess)
        {
            this.relativePath = relativePath;
        }

        /// <summary>
        /// Points the resource to another file (relative to the resource directory it lies in)
        /// </summary>
        /// <param name="relativePath">The new relative path</param>
        internal void SetRelativePath(string relativePath)
        {
            this.relativePath = relativePath;
            this.Name = Path.GetFileName(relativePath);
            NotifyPathChanged();
        }
    }
}
