using System;

namespace ComponentBuilder.Settings
{
    /// <summary>
    /// The login of a user to a project, remembered in <see cref="AppSettings.StoredCredentials"/> (key: the full path of the
    /// project file) so that the project opens without the login dialog
    /// </summary>
    public class StoredCredential
    {
        /// <summary>
        /// The id of the user
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// The password hash of the user, as stored in the project
        /// </summary>
        public byte[] PasswordHash { get; }

        /// <summary>
        /// The decrypted encryption key of the project
        /// </summary>
        public byte[] EncryptionKey { get; }

        /// <summary>
        /// Creates a new <see cref="StoredCredential"/>
        /// </summary>
        /// <param name="id">The id of the user</param>
        /// <param name="passwordHash">The password hash of the user</param>
        /// <param name="encryptionKey">The decrypted encryption key of the project</param>
        public StoredCredential(Guid id, byte[] passwordHash, byte[] encryptionKey)
        {
            this.Id = id;
            this.PasswordHash = passwordHash;
            this.EncryptionKey = encryptionKey;
        }
    }
}
