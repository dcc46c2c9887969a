using System;
using System.ComponentModel;

namespace SIMULTAN.Data.Users
{
    /// <summary>
    /// A user of a project. The user logs in with a password, which is only stored as hash. The user also holds the
    /// encryption key of the project, encrypted with the password
    /// </summary>
    public class SimUser : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The id of the user
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// The name the user logs in with
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    NotifyPropertyChanged(nameof(Name));
                }
            }
        }
        private string name;

        /// <summary>
        /// The salted hash of the password (see <see cref="SimUsersManager.HashPassword(char[])"/>)
        /// </summary>
        public byte[] PasswordHash
        {
            get { return passwordHash; }
            set
            {
                if (passwordHash != value)
                {
                    passwordHash = value;
                    NotifyPropertyChanged(nameof(PasswordHash));
                }
            }
        }
        private byte[] passwordHash;

        /// <summary>
        /// The encryption key of the project, encrypted with the password of this user
        /// (see <see cref="SimUsersManager.EncryptEncryptionKey(byte[], char[])"/>)
        /// </summary>
        public byte[] EncryptedEncryptionKey
        {
            get { return encryptedEncryptionKey; }
            set
            {
                if (encryptedEncryptionKey != value)
                {
                    encryptedEncryptionKey = value;
                    NotifyPropertyChanged(nameof(EncryptedEncryptionKey));
                }
            }
        }
        private byte[] encryptedEncryptionKey;

        /// <summary>
        /// The role of the user
        /// </summary>
        public SimUserRole Role
        {
            get { return role; }
            set
            {
                if (role != value)
                {
                    role = value;
                    NotifyPropertyChanged(nameof(Role));
                }
            }
        }
        private SimUserRole role;

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimUser class
        /// </summary>
        /// <param name="id">The id of the user</param>
        /// <param name="name">The name the user logs in with</param>
        /// <param name="passwordHash">The salted hash of the password</param>
        /// <param name="encryptedEncryptionKey">The encryption key of the project, encrypted with the password</param>
        /// <param name="role">The role of the user</param>
        public SimUser(Guid id, string name, byte[] passwordHash, byte[] encryptedEncryptionKey, SimUserRole role)
        {
            this.Id = id;
            this.name = name;
            this.passwordHash = passwordHash;
            this.encryptedEncryptionKey = encryptedEncryptionKey;
            this.role = role;
        }
    }
}
