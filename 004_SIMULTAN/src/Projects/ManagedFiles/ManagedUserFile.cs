using SIMULTAN.Serializer.Users;
using System.IO;

namespace SIMULTAN.Projects.ManagedFiles
{
    /// <summary>
    /// The file with the users of a project (read when the project is loaded, before the user is authenticated)
    /// </summary>
    internal class ManagedUserFile : ManagedDataFile
    {
        /// <summary>
        /// Initializes a new instance of the ManagedUserFile class
        /// </summary>
        /// <param name="owner">The collection this file belongs to</param>
        /// <param name="file">The file</param>
        internal ManagedUserFile(ManagedFileCollection owner, FileInfo file) : base(owner, file) { }

        /// <inheritdoc />
        public override void Save()
        {
            UserSerializer.Write(this.File, this.Owner.Project.AllProjectDataManagers.UsersManager);
        }

        /// <inheritdoc />
        public override void Open()
        {
            this.File.Refresh();
            if (this.File.Exists)
                UserSerializer.Read(this.File, this.Owner.Project.AllProjectDataManagers.UsersManager);
        }
    }
}
