/*
 * Checks that AssetManager keeps its resource entries and the files on disk in step. The
 * operations covered are copying files in, naming copies on collision, renaming, moving, deleting,
 * linking files from registered resource directories, and turning linked entries into contained
 * ones and back. Each test works in a fresh temporary folder with a "work" subfolder set as
 * WorkingDirectory.
 */
using SIMULTAN.Data.Assets;
using System;
using System.IO;
using Xunit;

namespace SIMULTAN.Tests.Taxonomy
{
    public class AssetTests : IDisposable
    {
        /// <summary>
        /// {0} is the file name and {1} a counter; the name checks below show the results.
        /// </summary>
        private const string CollisionFormat = "{0} ({1})";
        private readonly DirectoryInfo root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "assettests_" + Guid.NewGuid()));

        public void Dispose()
        {
            root.Delete(true);
        }

        [Fact]
        public void ResourcesAreAddedRenamedMovedAndDeletedOnDisk()
        {
            var work = root.CreateSubdirectory("work");
            var source = new FileInfo(Path.Combine(root.FullName, "plan.txt"));
            File.WriteAllText(source.FullName, "x");
            var manager = new AssetManager(null) { WorkingDirectory = work.FullName };

            var folder = manager.CreateResourceDirIn("docs", work, CollisionFormat);
            var first = manager.CopyResourceAsContainedFileEntry(source, work, CollisionFormat);
            // The second copy collides with "plan.txt", so the counter goes before the extension:
            // "plan (1).txt".
            var second = manager.CopyResourceAsContainedFileEntry(source, work, CollisionFormat);
            Assert.Equal("plan (1).txt", second.Name);
            // Looking up the original path finds the first entry.
            Assert.Same(first, manager.GetResource(new FileInfo(Path.Combine(work.FullName, "plan.txt"))));

            // A rename that changes the extension is refused.
            Assert.False(manager.CanRenameResourceEntry(first, "plan.pdf", CollisionFormat).Success);
            // The name "plan (1).txt" is already taken, so the suggested name gets another
            // counter: "plan (1) (1).txt".
            Assert.Equal("plan (1) (1).txt", manager.CanRenameResourceEntry(first, "plan (1).txt", CollisionFormat).NewName);
            manager.RenameResourceEntry(first, "a.txt", CollisionFormat);
            Assert.True(File.Exists(Path.Combine(work.FullName, "a.txt")));

            // Moving a file into the folder succeeds, but moving the folder into itself is
            // refused.
            Assert.True(manager.MoveResourceEntry(first, folder, CollisionFormat));
            Assert.False(manager.MoveResourceEntry(folder, folder, CollisionFormat));
            Assert.Equal(Path.Combine(work.FullName, "docs", "a.txt"), first.CurrentFullPath);
            Assert.True(first.Exists);
            // Once the file is inside the folder, Resources no longer lists it directly.
            Assert.DoesNotContain(first, manager.Resources);

            ResourceEntry deleted = null;
            // Only the first event argument is kept, and the test expects it to be the folder
            // itself.
            manager.ResourceDeleted += (s, e) => deleted = deleted ?? e;
            Assert.Equal((true, true), manager.DeleteResource(folder));
            Assert.Same(folder, deleted);
            // Deleting the folder also removes the file inside it, both from the manager and from
            // disk.
            Assert.Null(manager.GetResource(first.Key));
            Assert.False(Directory.Exists(Path.Combine(work.FullName, "docs")));
            // A second delete of the same folder returns false in both parts.
            Assert.Equal((false, false), manager.DeleteResource(folder));
        }

        [Fact]
        public void LinkedFilesAreLookedForInTheResourceDirectories()
        {
            var work = root.CreateSubdirectory("work");
            var library = root.CreateSubdirectory("library");
            var file = new FileInfo(Path.Combine(library.FullName, "map.png"));
            File.WriteAllText(file.FullName, "x");
            var manager = new AssetManager(null) { WorkingDirectory = work.FullName };

            // A file that exists outside every resource directory gives LinkedNotInFallbacks; a
            // file that does not exist gives ResourceNotFound.
            Assert.Equal(ResourceLocationError.LinkedNotInFallbacks, manager.CanLinkAsResource(file));
            Assert.Equal(ResourceLocationError.ResourceNotFound, manager.CanLinkAsResource(new FileInfo(Path.Combine(library.FullName, "none.png"))));
            manager.PathsToResourceFiles.Add(library.FullName);
            // The path with a trailing separator counts as the same directory, so the list keeps
            // one entry.
            manager.PathsToResourceFiles.Add(library.FullName + Path.DirectorySeparatorChar);
            Assert.Single(manager.PathsToResourceFiles);

            var link = manager.LinkResourceFile(file, work, false).resource;
            // Linking the same file again is reported as a duplicate.
            Assert.True(manager.LinkResourceFile(file, work, false).isDuplicate);
            Assert.Equal(file.FullName, link.CurrentFullPath);

            // LinkedToContained copies the file into the working directory and keeps the key, so a
            // lookup by key returns the new entry.
            var contained = manager.LinkedToContained(link, CollisionFormat);
            Assert.Same(contained, manager.GetResource(link.Key));
            Assert.True(File.Exists(Path.Combine(work.FullName, "map.png")));
            // ContainedToLinked moves the file back to the library, where "map.png" already
            // exists, so it becomes "map (1).png" and the working copy is gone.
            var relinked = manager.ContainedToLinked(contained, library, CollisionFormat);
            Assert.Equal("map (1).png", relinked.Name);
            Assert.False(File.Exists(Path.Combine(work.FullName, "map.png")));

            // With no resource directories the link can no longer be resolved: Exists is false and
            // the path reads "?".
            manager.PathsToResourceFiles.Clear();
            Assert.False(relinked.Exists);
            Assert.Equal("?", relinked.CurrentFullPath);
        }
    }
}
