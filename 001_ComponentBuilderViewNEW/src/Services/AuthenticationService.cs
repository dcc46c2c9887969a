using ComponentBuilder.Settings;
using ComponentBuilder.ViewNEW.Users;
using SIMULTAN.Data.Users;
using System.IO;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.Services
{
    /// <summary>
    /// Dialog provider for user authentication prompts
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        private readonly Window window;

        /// <summary>
        /// Creates a new <see cref="AuthenticationService"/>
        /// </summary>
        /// <param name="window"></param>
        public AuthenticationService(Window window)
        {
            this.window = window;
        }

        /// <summary>
        /// Tries to authenticate a user with the specified <paramref name="projectFile"/> and <paramref name="usersManager"/>.
        /// If automatic authentication fails (= stored ids/passwords don't match), user is prompted via GUI.
        /// </summary>
        /// <param name="projectFile">File on which user access will be checked</param>
        /// <param name="usersManager">Users manager which contains users and logic.</param>
        public SimUser Authenticate(SimUsersManager usersManager, FileInfo projectFile)
        {
            bool userAuthenticated = false;

            // Automatic authentication - see if user id and password are saved in the settings file
            if (AppSettings.Instance.StoredCredentials.ContainsKey(projectFile.FullName))
            {
                StoredCredential storedCred = AppSettings.Instance.StoredCredentials[projectFile.FullName];
                SimUser user = usersManager.Users.FirstOrDefault(x => x.Id == storedCred.Id);

                if (user != null)
                {
                    if (usersManager.Authenticate(user, storedCred.PasswordHash, true))
                    {
                        usersManager.CurrentUser = user;
                        // The encryption key comes from the stored credential, not from the user
                        // manager, so it has to be set explicitly after authentication.
                        usersManager.EncryptionKey = storedCred.EncryptionKey;

                        // Authentication success!
                        userAuthenticated = true;
                    }
                    else
                        AppSettings.Instance.StoredCredentials.Remove(projectFile.FullName);
                }
                else
                    AppSettings.Instance.StoredCredentials.Remove(projectFile.FullName);
            }

            if (!userAuthenticated)
            {
                //Manual authentication
                UserAuthenticationDialogVM vm = new UserAuthenticationDialogVM(usersManager);
                UserAuthenticationDialog dlg = new UserAuthenticationDialog(vm)
                {
                    Owner = this.window,
                };

                // A cancelled or closed dialog returns null or false, and GetValueOrDefault treats
                // that as a failed login.
                if (dlg.ShowWindowDialog().GetValueOrDefault() && vm.AuthenticatedUser != null)
                {
                    usersManager.CurrentUser = vm.AuthenticatedUser;
                    usersManager.EncryptionKey = vm.EncryptionKey;

                    // Credentials are only remembered after a successful manual login and when the
                    // user asked for it; the entry overwrites any earlier one for the same file.
                    if (vm.StoreCredentials)
                        AppSettings.Instance.StoredCredentials[projectFile.FullName] = new StoredCredential(vm.AuthenticatedUser.Id, vm.AuthenticatedUser.PasswordHash, vm.EncryptionKey);

                    userAuthenticated = true;
                }
            }

            // Returns CurrentUser even when both steps fail, so the result may be null or a user
            // that was already set before this call.
            return usersManager.CurrentUser;
        }
    }
}
