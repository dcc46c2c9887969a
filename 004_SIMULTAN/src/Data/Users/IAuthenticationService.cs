using System.IO;

namespace SIMULTAN.Data.Users
{
    /// <summary>
    /// Asks for the user of a project when the project is opened
    /// </summary>
    public interface IAuthenticationService
    {
        /// <summary>
        /// Authenticates a user for the project file. On success the service sets <see cref="SimUsersManager.CurrentUser"/>
        /// and <see cref="SimUsersManager.EncryptionKey"/>
        /// </summary>
        /// <param name="usersManager">The users of the project</param>
        /// <param name="projectFile">The project file</param>
        /// <returns>The current user of the users manager after the authentication, null when nobody logged in</returns>
        SimUser Authenticate(SimUsersManager usersManager, FileInfo projectFile);
    }
}
