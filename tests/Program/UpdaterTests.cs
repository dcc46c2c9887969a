using ComponentBuilder.ViewNEW.AutoUpdate;
using SIMULTAN.UI.Progress;
using System;
using System.IO;
using System.IO.Compression;
using Xunit;

namespace SIMULTAN.Tests.Program
{
    public class UpdaterTests
    {
        [Fact]
        public void CleanupDeletesTheListedFiles()
        {
            var directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            try
            {
                Directory.CreateDirectory(Path.Combine(directory.FullName, "sub"));
                File.WriteAllText(Path.Combine(directory.FullName, "a.dll.todelete"), "");
                File.WriteAllText(Path.Combine(directory.FullName, "sub", "b.dll.todelete"), "");
                File.WriteAllText(Path.Combine(directory.FullName, "a.dll"), "");
                File.WriteAllText(Path.Combine(directory.FullName, "todelete.txt"), "a.dll.todelete\nsub/b.dll.todelete\n");

                Updater.Cleanup(directory);

                Assert.False(File.Exists(Path.Combine(directory.FullName, "a.dll.todelete")));
                Assert.False(File.Exists(Path.Combine(directory.FullName, "sub", "b.dll.todelete")));
                Assert.False(File.Exists(Path.Combine(directory.FullName, "todelete.txt")));
                Assert.True(File.Exists(Path.Combine(directory.FullName, "a.dll")));
            }
            finally
            {
                directory.Delete(true);
            }
        }

        [Fact]
        public void CleanupKeepsTheListWhenAnEntryCannotBeDeleted()
        {
            var directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            try
            {
                // A directory cannot be deleted as a file
                Directory.CreateDirectory(Path.Combine(directory.FullName, "locked.todelete"));
                File.WriteAllText(Path.Combine(directory.FullName, "a.dll.todelete"), "");
                File.WriteAllText(Path.Combine(directory.FullName, "todelete.txt"), "a.dll.todelete\nlocked.todelete\n");

                Updater.Cleanup(directory);

                Assert.False(File.Exists(Path.Combine(directory.FullName, "a.dll.todelete")));
                Assert.Contains("locked.todelete", File.ReadAllText(Path.Combine(directory.FullName, "todelete.txt")));
            }
            finally
            {
                directory.Delete(true);
            }
        }

        [Fact]
        public void ExtractZipReplacesFilesInsideTheTarget()
        {
            var directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            try
            {
                var target = Directory.CreateDirectory(Path.Combine(directory.FullName, "plugin"));
                File.WriteAllText(Path.Combine(target.FullName, "plugin.dll"), "old");
                string archive = Path.Combine(directory.FullName, "download.zip");
                using (var zip = ZipFile.Open(archive, ZipArchiveMode.Create))
                {
                    foreach (var name in new[] { "plugin.dll", "sub/data.txt", "../outside.txt", "noextension" })
                    {
                        using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
                            writer.Write("new");
                    }
                }
                (int, int) last = (0, 0);

                Updater.ExtractZip(archive, target, new ActionProgress<(int, int)>(x => last = x));

                Assert.Equal("new", File.ReadAllText(Path.Combine(target.FullName, "plugin.dll")));
                Assert.Equal("new", File.ReadAllText(Path.Combine(target.FullName, "sub", "data.txt")));
                Assert.False(File.Exists(Path.Combine(directory.FullName, "outside.txt")));
                Assert.False(File.Exists(Path.Combine(target.FullName, "noextension")));
                Assert.Equal((4, 4), last);
            }
            finally
            {
                directory.Delete(true);
            }
        }
    }
}
