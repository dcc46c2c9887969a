using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;

namespace SIMULTAN.Data.Assets
{
    /// <summary>
    /// A file or folder of a project, shown in the project explorer. Resources are identified by a key which is unique
    /// in the <see cref="AssetManager"/>
    /// </summary>
    public abstract class ResourceEntry : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The key of the resource in the asset manager
        /// </summary>
        public int Key { get; }

        /// <summary>
        /// The asset manager this resource belongs to
        /// </summary>
        public AssetManager Manager { get; internal set; }

        /// <summary>
        /// The name of the file (with extension) or folder. Use the rename operation of the asset manager to change it
        /// </summary>
        public string Name
        {
            get { return name; }
            internal set
            {
                if (name != value)
                {
                    name = value;
                    NotifyPropertyChanged(nameof(Name));
                    NotifyPathChanged();
                }
            }
        }
        private string name;

        /// <summary>
        /// The folder which contains this resource. Null for a top-level resource
        /// </summary>
        public ResourceDirectoryEntry Parent
        {
            get { return parent; }
            internal set
            {
                if (parent != value)
                {
                    parent = value;
                    NotifyPropertyChanged(nameof(Parent));
                    NotifyPathChanged();
                }
            }
        }
        private ResourceDirectoryEntry parent;

        /// <summary>
        /// The role which may change this resource (besides the administrator)
        /// </summary>
        public SimUserRole UserWithWritingAccess
        {
            get { return userWithWritingAccess; }
            set
            {
                if (userWithWritingAccess != value)
                {
                    userWithWritingAccess = value;
                    NotifyPropertyChanged(nameof(UserWithWritingAccess));
                }
            }
        }
        private SimUserRole userWithWritingAccess;

        /// <summary>
        /// Who may see the resource
        /// </summary>
        public SimComponentVisibility Visibility
        {
            get { return visibility; }
            set
            {
                if (visibility != value)
                {
                    visibility = value;
                    NotifyPropertyChanged(nameof(Visibility));
                }
            }
        }
        private SimComponentVisibility visibility;

        /// <summary>
        /// Taxonomy entries the resource is tagged with
        /// </summary>
        public ObservableCollection<SimTaxonomyEntryReference> Tags { get; }

        /// <summary>
        /// The path of the resource relative to the working directory (contained resources) or to the resource
        /// directory it was found in (linked resources)
        /// </summary>
        public virtual string CurrentRelativePath
        {
            get { return Parent == null ? Name : Path.Combine(Parent.CurrentRelativePath, Name); }
        }

        /// <summary>
        /// The full path of the resource. "?" when the file of a linked resource cannot be found
        /// </summary>
        public abstract string CurrentFullPath { get; }

        /// <summary>
        /// True when the file or folder exists
        /// </summary>
        public abstract bool Exists { get; }

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes the <see cref="PropertyChanged"/> event and the <see cref="AssetManager.ResourcePropertyChanged"/> event
        /// </summary>
        /// <param name="property">The name of the property</param>
        protected void NotifyPropertyChanged(string property)
        {
            var args = new PropertyChangedEventArgs(property);
            PropertyChanged?.Invoke(this, args);
            Manager?.OnResourcePropertyChanged(this, args);
        }

        /// <summary>
        /// Notifies that the paths of this resource (and of its children) have changed
        /// </summary>
        internal virtual void NotifyPathChanged()
        {
            NotifyPropertyChanged(nameof(CurrentRelativePath));
            NotifyPropertyChanged(nameof(CurrentFullPath));
            NotifyPropertyChanged(nameof(Exists));
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the ResourceEntry class
        /// </summary>
        /// <param name="key">The key of the resource</param>
        /// <param name="name">The name of the file or folder</param>
        /// <param name="userWithWritingAccess">The role which may change the resource</param>
        protected ResourceEntry(int key, string name, SimUserRole userWithWritingAccess)
        {
            this.Key = key;
            this.name = name;
            this.userWithWritingAccess = userWithWritingAccess;
            this.Tags = new ObservableCollection<SimTaxonomyEntryReference>();
            this.Tags.CollectionChanged += (s, e) => NotifyPropertyChanged(nameof(Tags));
        }
    }
}
