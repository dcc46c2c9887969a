using SIMULTAN;
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ComponentBuilder.ViewNEW.Users
{
    /// <summary>
    /// View model of the <see cref="NewUserDialog"/>: name, password and role of a new user
    /// </summary>
    public class NewUserDialogVM : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// The name of the new user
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
        /// The role of the new user. Null while no role is chosen
        /// </summary>
        public SimUserRole? Role
        {
            get { return this.role; }
            set
            {
                this.role = value;
                NotifyPropertyChanged(nameof(Role));
            }
        }
        private SimUserRole? role = null;

        /// <summary>
        /// Whether the user may choose the <see cref="Role"/>. False when the role is set beforehand
        /// </summary>
        public bool AllowRoleSelection
        {
            get { return this.allowRoleSelection; }
            set
            {
                this.allowRoleSelection = value;
                NotifyPropertyChanged(nameof(AllowRoleSelection));
            }
        }
        private bool allowRoleSelection = true;

        /// <summary>
        /// The roles a user can have
        /// </summary>
        public IEnumerable<SimUserRole> Roles => Enum.GetValues(typeof(SimUserRole)).Cast<SimUserRole>();

        /// <summary>
        /// The reason why the input was refused. Null while the input is valid
        /// </summary>
        public string ErrorMessage
        {
            get { return this.errorMessage; }
            private set
            {
                this.errorMessage = value;
                NotifyPropertyChanged(nameof(ErrorMessage));
            }
        }
        private string errorMessage;

        /// <summary>
        /// The hash of the password, set by <see cref="Validate(string, string)"/>
        /// </summary>
        public byte[] PasswordHash { get; private set; }

        /// <summary>
        /// The encryption key of the project encrypted with the password of the new user, set by <see cref="Validate(string, string)"/>
        /// </summary>
        public byte[] EncryptedEncryptionKey { get; private set; }

        #endregion

        private SimUsersManager usersManager;

        /// <summary>
        /// Creates a new <see cref="NewUserDialogVM"/>
        /// </summary>
        /// <param name="usersManager">The users manager to which the user is added</param>
        public NewUserDialogVM(SimUsersManager usersManager)
        {
            if (usersManager == null)
                throw new ArgumentNullException(nameof(usersManager));

            this.usersManager = usersManager;
        }

        /// <summary>
        /// Checks the input and, when it is valid, hashes the password and encrypts the project's encryption key with it
        /// </summary>
        /// <param name="password">The password</param>
        /// <param name="repeatedPassword">The password typed a second time</param>
        /// <returns>True when the user can be created</returns>
        public bool Validate(string password, string repeatedPassword)
        {
            if (string.IsNullOrWhiteSpace(this.Username))
                this.ErrorMessage = Lang.CM_NEWUSER_USERNAME_EMPTY;
            else if (this.usersManager.Users.Any(x => x.Name == this.Username))
                this.ErrorMessage = Lang.CM_NEWUSER_USERNAME_IN_USE;
            else if (string.IsNullOrEmpty(password))
                this.ErrorMessage = Lang.CM_NEWUSER_PASSWORD_EMPTY;
            else if (password != repeatedPassword)
                this.ErrorMessage = Lang.CM_NEWUSER_PASSWORD_NOT_EQUAL;
            else if (this.Role == null)
                this.ErrorMessage = Lang.CM_NEWUSER_ROLE_EMPTY;
            else
            {
                byte[] passwordBytes = Encoding.UTF8.GetBytes(password);
                this.PasswordHash = SimUsersManager.HashPassword(passwordBytes);
                this.EncryptedEncryptionKey = SimUsersManager.EncryptEncryptionKey(this.usersManager.EncryptionKey, passwordBytes);
                this.ErrorMessage = null;
                return true;
            }

            return false;
        }
    }
}
