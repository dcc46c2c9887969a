using SIMULTAN.Projects;
using System;
using System.ComponentModel;
using System.IO;

namespace ComponentBuilder.Settings
{
    /// <summary>
    /// A project file the user has opened, with the time it was last accessed. Stored in <see cref="AppSettings.RecentProjects"/>
    /// </summary>
    public class RecentFileInfo : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The project file
        /// </summary>
        public FileInfo File
        {
            get { return this.file; }
            private set
            {
                this.file = value;
                NotifyPropertyChanged(nameof(File));
            }
        }
        private FileInfo file;

        /// <summary>
        /// The time the project was last opened or saved
        /// </summary>
        public DateTime LastAccess
        {
            get { return this.lastAccess; }
            set
            {
                if (this.lastAccess != value)
                {
                    this.lastAccess = value;
                    NotifyPropertyChanged(nameof(LastAccess));
                }
            }
        }
        private DateTime lastAccess;

        #endregion

        #region Events

        /// <summary>
        /// Raised when a property changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        /// <summary>
        /// Creates a new <see cref="RecentFileInfo"/>
        /// </summary>
        /// <param name="file">The project file</param>
        /// <param name="lastAccess">The time the project was last accessed</param>
        public RecentFileInfo(FileInfo file, DateTime lastAccess)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));

            this.file = file;
            this.lastAccess = lastAccess;
        }

        /// <summary>
        /// Takes the file and the access time from a project that is about to be closed
        /// </summary>
        /// <param name="project">The project</param>
        public void SettingsFromProject(HierarchicalProject project)
        {
            if (project is CompactProject compact && compact.ProjectFile != null)
                this.File = compact.ProjectFile;
            this.LastAccess = DateTime.Now;
        }
    }
}
