using SIMULTAN.Data.Users;
using System;
using System.IO;

namespace SIMULTAN.Data.Assets
{
    /// <summary>
    /// A file of the project, either contained in the working directory or linked from a resource directory
    /// </summary>
    public abstract class ResourceFileEntry : ResourceEntry
    {
        /// <summary>
        /// The extension of the file (with separator, e.g. ".simgeo")
        /// </summary>
        public string Extension => Path.GetExtension(Name);

        /// <summary>
        /// The name of the file without its extension. Notifies a change when the file is renamed
        /// </summary>
        public string NameWithoutExtension => Path.GetFileNameWithoutExtension(Name);

        /// <summary>
        /// Invoked when the resource has been deleted from the project
        /// </summary>
        public event EventHandler Deleted;

        /// <inheritdoc />
        public override bool Exists => File.Exists(CurrentFullPath);

        /// <summary>
        /// Initializes a new instance of the ResourceFileEntry class
        /// </summary>
        /// <param name="key">The key of the resource</param>
        /// <param name="name">The name of the file with extension</param>
        /// <param name="userWithWritingAccess">The role which may change the file</param>
        protected ResourceFileEntry(int key, string name, SimUserRole userWithWritingAccess)
            : base(key, name, userWithWritingAccess)
        {
            this.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Name))
                    NotifyPropertyChanged(nameof(NameWithoutExtension));
            };
        }

        /// <summary>
        /// Invokes the <see cref="Deleted"/> event
        /// </summary>
        internal void OnDeleted()
        {
            Deleted?.Invoke(this, EventArgs.Empty);
        }
    }
}
