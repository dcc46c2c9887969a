using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using System;
using System.Linq;
using System.Text;

namespace ComponentBuilder.ViewNEW.Users
{
    /// <summary>
    /// View model of the login dialog of a project: checks the user name and password against the users of the project
    /// and decrypts the encryption key of the project with the password
    /// </summary>
    public class UserAuthenticationDialogVM : ViewModelBase
    {
        private SimUsersManager usersManager;

        #region Properties

        /// <summary>
        /// The name typed by the user
        /// </summary>
        public string Username
        {
            get { return this.username; }
            set
            {
                this.username = value;
                NotifyPropertyChanged(nameof(Username));
            }
        }
        private string username;

        /// <summary>
        /// True when the login should be remembered (<see cref="Settings.AppSettings.StoredCredentials"/>)
        /// </summary>
        public bool StoreCredentials
        {
            get { return this.storeCredentials; }
            set
            {
                this.storeCredentials = value;
                NotifyPropertyChanged(nameof(StoreCredentials));
            }
        }
        private bool storeCredentials = false;

        /// <summary>
        /// True after a login with a wrong user name or password
        /// </summary>
        public bool LoginFailed
        {
            get { return this.loginFailed; }
            private set
            {
                this.loginFailed = value;
                NotifyPropertyChanged(nameof(LoginFailed));
            }
        }
        private bool loginFailed = false;

        /// <summary>
        /// The user who logged in, null until a login succeeded
        /// </summary>
        public SimUser AuthenticatedUser { get; private set; }

        /// <summary>
        /// The decrypted encryption key of the project, null until a login succeeded
        /// </summary>
        public byte[] EncryptionKey { get; private set; }

        #endregion

        /// <summary>
        /// Creates a new <see cref="UserAuthenticationDialogVM"/>
        /// </summary>
        /// <param name="usersManager">The users of the project</param>
        public UserAuthenticationDialogVM(SimUsersManager usersManager)
        {
            if (usersManager == null)
                throw new ArgumentNullException(nameof(usersManager));

            this.usersManager = usersManager;
        }

        /// <summary>
        /// Checks the <see cref="Username"/> and a password. On success sets <see cref="AuthenticatedUser"/> and
        /// <see cref="EncryptionKey"/>, otherwise <see cref="LoginFailed"/>
        /// </summary>
        /// <param name="password">The typed password</param>
        /// <returns>True when the user name and password are right</returns>
        public bool Authenticate(string password)
        {
            var user = this.usersManager.Users.FirstOrDefault(x => x.Name == this.Username);
            byte[] passwordBytes = Encoding.UTF8.GetBytes(password ?? string.Empty);

            if (user != null && this.usersManager.Authenticate(user, passwordBytes, false))
            {
                this.AuthenticatedUser = user;
                this.EncryptionKey = SimUsersManager.DecryptEncryptionKey(user.EncryptedEncryptionKey, passwordBytes);
                this.LoginFailed = false;
                return true;
            }

            this.LoginFailed = true;
            return false;
        }
    }
}
