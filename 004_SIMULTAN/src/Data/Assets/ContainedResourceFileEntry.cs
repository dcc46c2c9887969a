using SIMULTAN.Data.Users;
using System.IO;

namespace SIMULTAN.Data.Assets
{
    /// <summary>
    /// A file in the working directory of the project. It is stored in the project file
    /// </summary>
    public class ContainedResourceFileEntry : ResourceFileEntry
    {
        /// <inheritdoc />
        public override string CurrentFullPath
        {
            get
            {
                if (Manager == null || Manager.WorkingDirectory == null)
                    return CurrentRelativePath;
                return Path.Combine(Manager.WorkingDirectory, CurrentRelativePath);
            }
        }

        /// <summary>
        /// Initializes a new instance of the ContainedResourceFileEntry class
        /// </summary>
        /// <param name="key">The key of the resource</param>
        /// <param name="name">The name of the file with extension</param>
        /// <param name="userWithWritingAccess">The role which may change the file</param>
        public ContainedResourceFileEntry(int key, string name, SimUserRole userWithWritingAccess)
            : base(key, name, userWithWritingAccess) { }
    }
}
