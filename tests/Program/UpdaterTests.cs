/*
 * Covers the updater's file handling and its server-driven tasks. Cleanup deletes the files listed
 * in todelete.txt, and ExtractZip writes an archive's entries into a target folder while reporting
 * progress. RunAgainstServer serves a folder through a local update server so that the application
 * update and plugin install tasks can download real zip files. Every test works in its own temp
 * directory and deletes it in finally.
 */
using ComponentBuilder.Util;
using ComponentBuilder.ViewNEW.AutoUpdate;
using SIMULTAN.AutoUpdate.Client;
using SIMULTAN.Plugins;
using SIMULTAN.UI.Progress;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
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
                // The list holds paths relative to the directory, and a nested entry uses a
                // forward slash.
                File.WriteAllText(Path.Combine(directory.FullName, "todelete.txt"), "a.dll.todelete\nsub/b.dll.todelete\n");

                Updater.Cleanup(directory);

                Assert.False(File.Exists(Path.Combine(directory.FullName, "a.dll.todelete")));
                Assert.False(File.Exists(Path.Combine(directory.FullName, "sub", "b.dll.todelete")));
                Assert.False(File.Exists(Path.Combine(directory.FullName, "todelete.txt")));
                // A file not on the list stays even though it shares a name with a listed one.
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
                // The other entry is still deleted, but the list is kept because one of its
                // entries remains.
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
                    // Four entries: one overwrites an existing file, one goes into a subfolder,
                    // one points above the target and one has no extension.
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
                // The entry pointing above the target is not written outside it, and the entry
                // without an extension is not extracted.
                Assert.False(File.Exists(Path.Combine(directory.FullName, "outside.txt")));
                Assert.False(File.Exists(Path.Combine(target.FullName, "noextension")));
                // The last progress report counts all four entries, including the two that were
                // not written.
                Assert.Equal((4, 4), last);
            }
            finally
            {
                directory.Delete(true);
            }
        }

        /// <summary>
        /// Serves the folder with the update-server stand-in on a free loopback port and runs the task against it
        /// </summary>
        private static bool RunAgainstServer(string folder, Func<UpdateService, IUpdaterTask> createTask)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The free port is found the same way as in the elevation test and released for the
            // update server.
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var server = new UpdateServer.UpdateServer(port, folder);
            server.Start();
            try
            {
                // Run gets a progress sink that ignores every report, and its result is returned
                // to the caller.
                return createTask(new UpdateService($"http://127.0.0.1:{port}/")).Run(new ActionProgress<(double, string, bool)>(x => { }));
            }
            finally
            {
                // The server stops even when the task throws.
                server.Stop();
            }
        }

        [Fact]
        public void ApplicationUpdateKeepsThePluginsUnderAPathWithParentheses()
        {
            var directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            try
            {
                // The application folder sits below a path with spaces and parentheses, and a
                // plugin lives under plugins/Demo.
                var application = Directory.CreateDirectory(Path.Combine(directory.FullName, "Program Files (x86)", "app"));
                var plugin = Path.Combine(Directory.CreateDirectory(Path.Combine(application.FullName, "plugins", "Demo")).FullName, "Demo.dll");
                File.WriteAllText(plugin, "plugin");
                File.WriteAllText(Path.Combine(application.FullName, "app.exe"), "old");
                // The server folder is laid out as channel, then version zip, here
                // stable/2.0.0.zip holding the new app.exe.
                using (var zip = ZipFile.Open(Path.Combine(Directory.CreateDirectory(Path.Combine(directory.FullName, "server", "stable")).FullName, "2.0.0.zip"), ZipArchiveMode.Create))
                using (var writer = new StreamWriter(zip.CreateEntry("app.exe").Open()))
                    writer.Write("new");

                Assert.True(RunAgainstServer(Path.Combine(directory.FullName, "server"), service => new ApplicationUpdaterTask(application, service, new Version(2, 0, 0), "stable")));

                Assert.Equal("new", File.ReadAllText(Path.Combine(application.FullName, "app.exe")));
                Assert.True(File.Exists(plugin));
                // The update writes a todelete.txt, and the plugin file must not be on it.
                Assert.DoesNotContain("Demo.dll", File.ReadAllText(Path.Combine(application.FullName, "todelete.txt")));
            }
            finally
            {
                directory.Delete(true);
            }
        }

        [Fact]
        public void InstallFromServerLoadsThePluginFromTheFolderItCreates()
        {
            var directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            try
            {
                // Plugins are served under channel/plugins/id/version.zip, here carrying the
                // example plugin's built assembly.
                using (var zip = ZipFile.Open(Path.Combine(Directory.CreateDirectory(Path.Combine(directory.FullName, "server", "stable", "plugins", "ExamplePlugin")).FullName, "1.0.0.zip"), ZipArchiveMode.Create))
                    zip.CreateEntryFromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExamplePlugin", "ExamplePlugin.dll"), "ExamplePlugin.dll");
                var pluginDirectory = new DirectoryInfo(Path.Combine(directory.FullName, "plugins", "ExamplePlugin"));
                // The plugin directories point at a folder that does not exist, so the manager
                // starts with no plugins before the install.
                PluginManager.PluginDirectories = new List<DirectoryInfo> { new DirectoryInfo(Path.Combine(directory.FullName, "none")) };
                ComponentBuilderPluginManager.Initialize(null, new List<FileInfo>());

                // The task's result is not checked; the install is judged by the assembly loaded
                // from the folder it creates.
                RunAgainstServer(Path.Combine(directory.FullName, "server"), service => new InstallFromServerTask("ExamplePlugin", "stable", new Version(1, 0, 0), pluginDirectory, service));

                // Under Mono the loaded plugin cannot be added to the manager (see PluginLoadingTests), so the test stops at its loading
                Assert.Contains(AppDomain.CurrentDomain.GetAssemblies(), x => !x.IsDynamic && x.Location == Path.Combine(pluginDirectory.FullName, "ExamplePlugin.dll"));
            }
            finally
            {
                directory.Delete(true);
            }
        }
    }
}
