using System;
using System.IO;

namespace SIMULTAN.Projects
{
    /// <summary>
    /// A project stored in one file (a zip archive holding the project's data files and contained resources)
    /// </summary>
    public class CompactProject : HierarchicalProject
    {
        #region Properties

        /// <summary>
        /// The project file
        /// </summary>
        public FileInfo ProjectFile { get; internal set; }

        /// <inheritdoc />
        public override string Name => Path.GetFileNameWithoutExtension(this.ProjectFile.Name);

        /// <summary>
        /// The backup of the project file: the project file as it was before the last save
        /// </summary>
        public FileInfo BackupFile => new FileInfo(this.ProjectFile.FullName + ".bak");

        #endregion

        /// <summary>
        /// Initializes a new instance of the CompactProject class
        /// </summary>
        /// <param name="globalId">The global id of the project</param>
        /// <param name="projectFile">The project file</param>
        /// <param name="projectUnpackFolder">The folder the project's files are unpacked to</param>
        /// <param name="allProjectDataManagers">The data managers of the project</param>
        public CompactProject(Guid globalId, FileInfo projectFile, DirectoryInfo projectUnpackFolder, ExtendedProjectData allProjectDataManagers)
            : base(globalId, projectUnpackFolder, allProjectDataManagers)
        {
            this.ProjectFile = projectFile ?? throw new ArgumentNullException(nameof(projectFile));
        }

        /// <summary>
        /// Copies the project file to the <see cref="BackupFile"/> (an older backup is replaced). Called before the
        /// project file is overwritten by a save
        /// </summary>
        public void UpdateBackupFile()
        {
            this.ProjectFile.Refresh();
            if (this.ProjectFile.Exists)
                File.Copy(this.ProjectFile.FullName, this.BackupFile.FullName, true);
        }
    }
}
