/*
 * Checks password login and key wrapping for users: a password hash and an encrypted project key
 * are built from one password, login is tried with right and wrong input, and a user secret is
 * round-tripped under the manager's project key.
 */
using SIMULTAN.Data.Users;
using System;
using System.Text;
using Xunit;

namespace SIMULTAN.Tests.Taxonomy
{
    public class UserTests
    {
        [Fact]
        public void RightPasswordLogsInAndWrongOneIsRefused()
        {
            var manager = new SimUsersManager();
            byte[] projectKey = new byte[32];
            // A fixed seed gives the same project key on every run.
            new Random(1).NextBytes(projectKey);
            byte[] password = Encoding.UTF8.GetBytes("secret");
            var user = new SimUser(Guid.NewGuid(), "admin", SimUsersManager.HashPassword(password),
                SimUsersManager.EncryptEncryptionKey(projectKey, password), SimUserRole.Administrator);
            manager.Users.Add(user);

            Assert.True(manager.Authenticate(user, password, false));
            // With the last argument true, the stored hash itself is accepted as the credential.
            Assert.True(manager.Authenticate(user, user.PasswordHash, true));
            Assert.False(manager.Authenticate(user, Encoding.UTF8.GetBytes("Secret"), false));
            // This user has the right hash but is not in the manager's list, so login fails.
            Assert.False(manager.Authenticate(new SimUser(Guid.NewGuid(), "x", user.PasswordHash, null, SimUserRole.Guest), password, false));

            Assert.Equal(projectKey, SimUsersManager.DecryptEncryptionKey(user.EncryptedEncryptionKey, password));
            // A wrong password yields null, not a wrong key.
            Assert.Null(SimUsersManager.DecryptEncryptionKey(user.EncryptedEncryptionKey, Encoding.UTF8.GetBytes("wrong")));
        }

        [Fact]
        public void UserSecretsOnlyDecryptWithTheProjectKey()
        {
            var manager = new SimUsersManager { EncryptionKey = new byte[32] };
            var encrypted = manager.EncryptUserSecret("pin 1234");

            Assert.Equal(("pin 1234", true), manager.DecryptUserSecret(encrypted));

            manager.EncryptionKey = new byte[32];
            manager.EncryptionKey[0] = 1;
            // Changing a single byte of the project key makes the secret fail to decrypt, which is
            // reported through the success flag.
            Assert.False(manager.DecryptUserSecret(encrypted).success);
        }
    }
}
