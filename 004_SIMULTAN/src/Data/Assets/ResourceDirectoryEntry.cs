using SIMULTAN.Data.Users;
using System.Collections.ObjectModel;
using System.IO;

namespace SIMULTAN.Data.Assets
{
    /// <summary>
    /// A folder in the working directory of the project
    /// </summary>
    public class ResourceDirectoryEntry : ResourceEntry
    {
        /// <summary>
        /// The files and folders in this folder
        /// </summary>
        public ObservableCollection<ResourceEntry> Children { get; } = new ObservableCollection<ResourceEntry>();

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

        /// <inheritdoc />
        public override bool Exists => Directory.Exists(CurrentFullPath);

        /// <summary>
        /// Initializes a new instance of the ResourceDirectoryEntry class
        /// </summary>
        /// <param name="key">The key of the resource</param>
        /// <param name="name">The name of the folder</param>
        /// <param name="userWithWritingAccess">The role which may change the folder</param>
        public ResourceDirectoryEntry(int key, string name, SimUserRole userWithWritingAccess)
            : base(key, name, userWithWritingAccess) { }

        /// <inheritdoc />
        internal override void NotifyPathChanged()
        {
            base.NotifyPathChanged();
            foreach (var child in Children)
                child.NotifyPathChanged();
        }
    }
}
