/*
 * Takes a project archive through its whole life: created with an administrator, then loaded,
 * authenticated, opened, edited, saved, closed and unloaded, then reopened to see that every kind
 * of data came back. Opening must run Load, AuthenticateUserAfterLoading and then
 * OpenAfterAuthentication, in that order, and shutting down runs Close and then Unload. All users
 * in a test share one encryption key, which each user stores encrypted with their own password.
 * Other tests check that geometry relation ids and geometry edits survive a reopen, that a wrong
 * password blocks opening, and that a missing or non-zip file raises an exception.
 */
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.DataMapping;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.SimGeo;
using SIMULTAN.Serializer.Projects;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace SIMULTAN.Tests.Projects
{
    public class ZipProjectIOTests : IDisposable
    {
        /// <summary>
        /// Each test gets a fresh folder, and Dispose deletes it together with the archives,
        /// sources and unpack folders made inside it.
        /// </summary>
        private readonly DirectoryInfo folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "zipproject_" + Guid.NewGuid().ToString("N")));
        /// <summary>
        /// One key for every user in the test: NewProject sets it on the data, and NewUser encrypts
        /// it per user.
        /// </summary>
        private readonly byte[] encryptionKey = Enumerable.Range(0, 32).Select(x => (byte)x).ToArray();

        public void Dispose()
        {
            folder.Delete(true);
        }

        /// <summary>
        /// The user record holds only the password hash and the key encrypted with the password
        /// bytes, and authentication later compares against that hash.
        /// </summary>
        private SimUser NewUser(string name, string password, SimUserRole role)
        {
            var bytes = Encoding.UTF8.GetBytes(password);
            return new SimUser(Guid.NewGuid(), name, SimUsersManager.HashPassword(bytes), SimUsersManager.EncryptEncryptionKey(encryptionKey, bytes), role);
        }

        /// <summary>
        /// Returns a new FileInfo for the same path, so its properties are read from the archive as
        /// it is now, not from an object made before the file was written.
        /// </summary>
        private FileInfo NewProject(SimUser admin, string name = "Project")
        {
            var file = new FileInfo(Path.Combine(folder.FullName, name + ".simultan"));
            // This data object is used only to create the archive; tests open the project into a
            // separate ExtendedProjectData.
            var data = new ExtendedProjectData(null, null);
            data.UsersManager.EncryptionKey = encryptionKey;
            ZipProjectIO.NewProject(file, folder.FullName, data, admin);
            return new FileInfo(file.FullName);
        }

        /// <summary>
        /// If authentication returns null, CurrentUser is null and OpenAfterAuthentication throws
        /// InvalidOperationException, as WrongPasswordIsRefused shows.
        /// </summary>
        private static HierarchicalProject Open(FileInfo file, ExtendedProjectData data, SimUser user)
        {
            var project = ZipProjectIO.Load(file, data);
            data.UsersManager.CurrentUser = ZipProjectIO.AuthenticateUserAfterLoading(project, data, user);
            ZipProjectIO.OpenAfterAuthentication(project, data);
            return project;
        }

        /// <summary>
        /// Resetting the managers empties the data object so the next Open can fill the same object
        /// again; the checks after closing rely on this, since they expect no taxonomies and no
        /// users.
        /// </summary>
        private static void CloseAndUnload(HierarchicalProject project)
        {
            ZipProjectIO.Close(project, true);
            ZipProjectIO.Unload(project);
            project.AllProjectDataManagers.Reset();
        }

        [Fact]
        public void NewSaveCloseOpenKeepsTheData()
        {
            var admin = NewUser("admin", "secret", SimUserRole.Administrator);
            var file = NewProject(admin);
            Assert.True(file.Exists);

            var data = new ExtendedProjectData(null, null);
            var project = Open(file, data, admin);
            Assert.True(project.IsOpened);
            Assert.Equal("Project", project.Name);
            // A new project already holds the default taxonomies, including the "undefined" slot
            // entry.
            Assert.NotNull(SimDefaultSlotKeys.GetDefaultSlot(data.Taxonomies, "undefined"));

            var component = new SimComponent() { Name = "component" };
            // The slot refers to the default entry, so after reopening the test expects it to
            // point at the reloaded default entry itself.
            component.Slots.Add(new SimTaxonomyEntryReference(SimDefaultSlotKeys.GetDefaultSlot(data.Taxonomies, "undefined")));
            data.Components.Add(component);
            data.UserComponentLists.Add(new SimUserComponentList("list", new[] { component }));
            data.NetworkManager.CreateEmptyNetwork("flow", SimUserRole.Administrator);
            data.SimNetworks.Add(new SimNetwork("network"));
            var taxonomy = new SimTaxonomy("tax");
            data.Taxonomies.Add(taxonomy);
            taxonomy.Entries.Add(new SimTaxonomyEntry("entry"));
            data.ValueManager.Add(new SimMultiValueBigTable("table", "x", "y",
                new[] { new SimMultiValueBigTableHeader("c", "m") }, new[] { new SimMultiValueBigTableHeader("r", "s") },
                new List<List<double>> { new List<double> { 4.5 } }));
            data.UsersManager.Users.Add(NewUser("guest", "guest", SimUserRole.Guest));
            var source = new FileInfo(Path.Combine(folder.FullName, "notes.txt"));
            File.WriteAllText(source.FullName, "hello");
            // The file is copied into the unpack folder; "{0} ({1})" is the name format used if a
            // file of that name already exists.
            var resource = project.CopyResourceAsContainedFileEntry(source, project.ProjectUnpackFolder, "{0} ({1})");
            Assert.True(project.IsInProject(resource));
            project.AddEmptyGeometryResource(project.ProjectUnpackFolder, "Model", "{0} ({1})", null);
            // The child is a second archive that is loaded but not opened, and adding it to
            // Children records the parent on the child.
            var child = ZipProjectIO.Load(NewProject(admin, "Child"), new ExtendedProjectData(null, null));
            project.Children.Add(child);
            Assert.Same(project, child.ParentProjects.Single());
            // The edits above mark the project as changed, and Save clears the flag.
            Assert.True(project.ContainsUnsavedChanges);

            ZipProjectIO.Save(project);
            Assert.False(project.ContainsUnsavedChanges);
            // Both values are read before closing because unloading deletes the unpack folder, as
            // the next check shows.
            var unpackFolder = project.ProjectUnpackFolder;
            var globalId = project.GlobalID;
            CloseAndUnload(project);
            Assert.False(Directory.Exists(unpackFolder.FullName));
            // Unloading the parent also unloaded the child.
            Assert.False(child.IsLoaded);
            Assert.Empty(data.Taxonomies);
            Assert.Empty(data.UsersManager.Users);

            var reopened = Open(file, data, admin);
            Assert.Equal(globalId, reopened.GlobalID);
            Assert.Equal(child.GlobalID, reopened.Children.Single().GlobalID);
            // Reopening the parent loads its child again, found by the same GlobalID.
            Assert.True(reopened.Children.Single().IsLoaded);
            var reopenedComponent = data.Components.Single();
            Assert.Equal("component", reopenedComponent.Name);
            // The user list refers to the same reloaded component instance, not a copy.
            Assert.Same(reopenedComponent, data.UserComponentLists.Single().RootComponents.Single());
            Assert.Same(SimDefaultSlotKeys.GetDefaultSlot(data.Taxonomies, "undefined"), reopenedComponent.Slots.Single().Target);
            Assert.Equal("flow", data.NetworkManager.NetworkRecord.Single().Name);
            Assert.Equal("network", data.SimNetworks.Single().Name);
            Assert.Equal("entry", data.Taxonomies.Single(x => x.Key == "tax").Entries.Single().Key);
            Assert.Equal(4.5, ((SimMultiValueBigTable)data.ValueManager.Single())[0, 0]);
            // Users come back in the order they were added, admin then guest.
            Assert.Equal(new[] { "admin", "guest" }, data.UsersManager.Users.Select(x => x.Name));
            var reopenedResource = data.AssetManager.Resources.OfType<ResourceFileEntry>().Single(x => x.Extension == ".txt");
            Assert.Equal("hello", File.ReadAllText(reopenedResource.CurrentFullPath));
            var geometryFile = reopened.ManagedFiles.GeometryEntries.Single();
            var errors = new List<SimGeoIOError>();
            // Geometry files are read separately through SimGeoIO; an empty geometry resource
            // holds a model named after the resource with one layer "0".
            var model = SimGeoIO.Load(geometryFile.Resource, data, errors);
            Assert.Equal("Model", model.Name);
            Assert.Equal("0", model.Geometry.Layers.Single().Name);
            Assert.Empty(errors);
            CloseAndUnload(reopened);
        }

        [Fact]
        public void GeometryRelationsKeepTheirIdsSoTheProjectReopens()
        {
            var admin = NewUser("admin", "secret", SimUserRole.Administrator);
            var file = NewProject(admin);
            var data = new ExtendedProjectData(null, null);
            var project = Open(file, data, admin);
            data.DataMappingTools.Add(new SimDataMappingTool("Tool"));
            // The relation gets its own generated id when it is added; after saving and reopening,
            // its local id must be the same.
            var relation = new SimGeometryRelation(null, new SimBaseGeometryReference(project.GlobalID, 1, 1), new SimBaseGeometryReference(project.GlobalID, 1, 2));
            data.GeometryRelations.Add(relation);
            ZipProjectIO.Save(project);
            CloseAndUnload(project);

            var reopened = Open(file, data, admin);
            Assert.Equal(relation.Id.LocalId, data.GeometryRelations.Single().Id.LocalId);
            CloseAndUnload(reopened);
        }

        [Fact]
        public void SavingWritesTheLoadedGeometryModels()
        {
            var admin = NewUser("admin", "secret", SimUserRole.Administrator);
            var file = NewProject(admin);
            var data = new ExtendedProjectData(null, null);
            var project = Open(file, data, admin);
            // The model is registered with GeometryModels so that Save writes it back to its
            // resource file.
            var model = SimGeoIO.Load(project.AddEmptyGeometryResource(project.ProjectUnpackFolder, "Model", "{0} ({1})", null), data, new List<SimGeoIOError>());
            data.GeometryModels.AddGeometryModel(model);
            // The constructor attaches the vertex to the layer's geometry; no separate add call is
            // needed.
            new Vertex(model.Geometry.Layers[0], "v", new SimPoint3D(1, 2, 3));
            ZipProjectIO.Save(project);
            CloseAndUnload(project);

            var reopened = Open(file, data, admin);
            var loaded = SimGeoIO.Load(reopened.ManagedFiles.GeometryEntries.Single().Resource, data, new List<SimGeoIOError>());
            Assert.Equal(new SimPoint3D(1, 2, 3), loaded.Geometry.Vertices.Single().Position);
            CloseAndUnload(reopened);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            var admin = NewUser("admin", "secret", SimUserRole.Administrator);
            var file = NewProject(admin);
            var data = new ExtendedProjectData(null, null);
            var project = ZipProjectIO.Load(file, data);

            // The impostor matches the admin in id, name, encrypted key and role; only the
            // password hash differs.
            var impostor = new SimUser(admin.Id, admin.Name, SimUsersManager.HashPassword(Encoding.UTF8.GetBytes("wrong")),
                admin.EncryptedEncryptionKey, admin.Role);
            Assert.Null(ZipProjectIO.AuthenticateUserAfterLoading(project, data, impostor));
            // Without an authenticated user, opening throws and the project stays loaded but not
            // opened; Unload still works on it.
            Assert.Throws<InvalidOperationException>(() => ZipProjectIO.OpenAfterAuthentication(project, data));
            Assert.False(project.IsOpened);

            ZipProjectIO.Unload(project);
            Assert.False(project.IsLoaded);
        }

        [Fact]
        public void MissingOrDamagedFileIsReported()
        {
            var data = new ExtendedProjectData(null, null);
            // A path with no file raises FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => ZipProjectIO.Load(new FileInfo(Path.Combine(folder.FullName, "none.simultan")), data));

            var damaged = new FileInfo(Path.Combine(folder.FullName, "damaged.simultan"));
            File.WriteAllText(damaged.FullName, "no zip archive");
            // A file that is not a zip archive raises InvalidDataException.
            Assert.Throws<InvalidDataException>(() => ZipProjectIO.Load(damaged, data));
            // Owner stays null, so a failed load leaves the data unattached to any project.
            Assert.Null(data.Owner);
        }
    }
}
