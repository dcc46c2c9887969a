/*
 * Writes taxonomies, users and assets to XML files with their serializers, reads each back into
 * fresh objects, and checks that the data came back: the taxonomy structure and localization, the
 * password hash and role, and the resource's parent folder and linked path.
 */
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.Serializer.Assets;
using SIMULTAN.Serializer.Projects;
using SIMULTAN.Serializer.Users;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace SIMULTAN.Tests.Taxonomy
{
    public class SerializerTests : IDisposable
    {
        private readonly DirectoryInfo root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "taxserializer_" + Guid.NewGuid()));

        public void Dispose()
        {
            root.Delete(true);
        }

        [Fact]
        public void TaxonomiesUsersAndResourcesAreWrittenAndReadBack()
        {
            var taxonomies = new SimTaxonomyCollection(null);
            // Both collections start from the default taxonomies; after the import the target
            // holds three taxonomies, and ImportTaxonomies returns only one.
            taxonomies.RestoreDefaultTaxonomies();
            var taxonomy = new SimTaxonomy("materials");
            var wood = new SimTaxonomyEntry("wood");
            wood.Children.Add(new SimTaxonomyEntry("oak"));
            taxonomy.Entries.Add(wood);
            // The German name and description are saved, and after import Localize for "de"
            // returns the description.
            wood.Localization.SetLanguage(new CultureInfo("de"), "Holz", "Baustoff");
            taxonomies.Add(taxonomy);

            var file = new FileInfo(Path.Combine(root.FullName, "tax.xml"));
            ProjectExportImport.ExportTaxonomies(file, taxonomies);
            var target = new SimTaxonomyCollection(null);
            target.RestoreDefaultTaxonomies();
            var imported = ProjectExportImport.ImportTaxonomies(target, file);

            var read = imported.Single();
            Assert.Equal(3, target.Count);
            Assert.Equal("oak", read.Entries.Single().Children.Single().Key);
            Assert.Equal("Baustoff", read.Entries.Single().Localization.Localize(new CultureInfo("de")).Description);

            var users = new SimUsersManager();
            // The hash and key bytes are written and read back byte for byte.
            users.Users.Add(new SimUser(Guid.NewGuid(), "ann", new byte[] { 1, 2 }, new byte[] { 3 }, SimUserRole.BuildingPhysics));
            var usersFile = new FileInfo(Path.Combine(root.FullName, "users.xml"));
            UserSerializer.Write(usersFile, users);
            var readUsers = new SimUsersManager();
            UserSerializer.Read(usersFile, readUsers);
            Assert.Equal(new byte[] { 1, 2 }, readUsers.Users.Single().PasswordHash);
            Assert.Equal(SimUserRole.BuildingPhysics, readUsers.Users.Single().Role);

            var assets = new AssetManager(null) { WorkingDirectory = root.FullName };
            var folder = assets.CreateResourceDirIn("docs", root, "{0} ({1})");
            // One resource directory is registered, and the reader is expected to restore exactly
            // one.
            assets.PathsToResourceFiles.Add(Path.GetTempPath());
            // The linked entry has key 7 and a relative path, and it sits in the docs folder;
            // after reading, it is found again by key 7.
            assets.AddResource(new LinkedResourceFileEntry(7, Path.Combine("lib", "a.pdf"), SimUserRole.Guest), folder);
            var assetsFile = new FileInfo(Path.Combine(root.FullName, "assets.xml"));
            AssetSerializer.Write(assetsFile, assets);
            var readAssets = new AssetManager(null);
            AssetSerializer.Read(assetsFile, readAssets, null);
            var linked = (LinkedResourceFileEntry)readAssets.GetResource(7);
            Assert.Equal(folder.Key, linked.Parent.Key);
            Assert.Equal(Path.Combine("lib", "a.pdf"), linked.CurrentRelativePath);
            Assert.Single(readAssets.PathsToResourceFiles);
        }
    }
}
