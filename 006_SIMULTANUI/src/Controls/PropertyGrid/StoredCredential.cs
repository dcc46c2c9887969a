using System;

namespace SIMULTAN.UI.Controls.PropertyGrid
{
    /// <summary>
    /// The credentials remembered for a project file, so that its user is logged in without asking
    /// </summary>
    public class StoredCredential
    {
        /// <summary>
        /// The id of the user
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// The hash of the user's password
        /// </summary>
        public byte[] PasswordHash { get; }

        /// <summary>
        /// The key with which the project's encrypted data is read
        /// </summary>
        public byte[] EncryptionKey { get; }

        /// <summary>
        /// Creates a new <see cref="StoredCredential"/>
        /// </summary>
        /// <param name="id">The id of the user</param>
        /// <param name="passwordHash">The hash of the user's password</param>
        /// <param name="encryptionKey">The key with which the project's encrypted data is read</param>
        public StoredCredential(Guid id, byte[] passwordHash, byte[] encryptionKey)
        {
            this.Id = id;
            this.PasswordHash = passwordHash;
            this.EncryptionKey = encryptionKey;
        }
    }
}
