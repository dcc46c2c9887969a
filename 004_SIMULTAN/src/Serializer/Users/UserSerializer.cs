using SIMULTAN.Data.Users;
using System;
using System.IO;
using System.Xml.Linq;
using static SIMULTAN.Serializer.XmlFiles;

namespace SIMULTAN.Serializer.Users
{
    /// <summary>
    /// Writes the users of a project (<see cref="SimUsersManager.Users"/>) into an XML file and reads them back.
    /// Only the password hashes and the encrypted encryption keys are stored
    /// </summary>
    public static class UserSerializer
    {
        #region Names

        private const string RootElement = "Users";
        private const int Version = 1;

        private const string UserElement = "User";
        private const string IdAttribute = "Id";
        private const string NameAttribute = "Name";
        private const string PasswordHashAttribute = "PasswordHash";
        private const string EncryptedEncryptionKeyAttribute = "EncryptedEncryptionKey";
        private const string RoleAttribute = "Role";

        #endregion

        /// <summary>
        /// Writes the users into a file
        /// </summary>
        /// <param name="file">The file, an existing file is overwritten</param>
        /// <param name="usersManager">The users</param>
        public static void Write(FileInfo file, SimUsersManager usersManager)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (usersManager == null)
                throw new ArgumentNullException(nameof(usersManager));

            var root = new XElement(RootElement, new XAttribute(VersionAttribute, Version));
            foreach (var user in usersManager.Users)
            {
                root.Add(new XElement(UserElement,
                    new XAttribute(IdAttribute, user.Id),
                    new XAttribute(NameAttribute, user.Name ?? string.Empty),
                    new XAttribute(PasswordHashAttribute, Convert.ToBase64String(user.PasswordHash ?? new byte[0])),
                    new XAttribute(EncryptedEncryptionKeyAttribute, Convert.ToBase64String(user.EncryptedEncryptionKey ?? new byte[0])),
                    new XAttribute(RoleAttribute, user.Role)));
            }

            new XDocument(root).Save(file.FullName);
        }

        /// <summary>
        /// Reads the users of a file and adds them to a users manager
        /// </summary>
        /// <param name="file">The file</param>
        /// <param name="usersManager">The users manager the users are added to</param>
        /// <exception cref="FormatException">Thrown when the file is no user file</exception>
        public static void Read(FileInfo file, SimUsersManager usersManager)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (usersManager == null)
                throw new ArgumentNullException(nameof(usersManager));

            var root = XDocument.Load(file.FullName).Root;
            XmlFiles.CheckRoot(root, RootElement, Version, "The file contains no users");

            foreach (var element in root.Elements(UserElement))
            {
                usersManager.Users.Add(new SimUser(
                    (Guid)element.Attribute(IdAttribute),
                    (string)element.Attribute(NameAttribute),
                    Convert.FromBase64String((string)element.Attribute(PasswordHashAttribute) ?? string.Empty),
                    Convert.FromBase64String((string)element.Attribute(EncryptedEncryptionKeyAttribute) ?? string.Empty),
                    (SimUserRole)Enum.Parse(typeof(SimUserRole), (string)element.Attribute(RoleAttribute))));
            }
        }
    }
}
