/*
 * Runs the update client against a local UpdateServer that serves a temporary folder tree. The
 * constructor builds that tree, picks a free loopback port and starts the server. xUnit creates a
 * fresh instance for each test, so every test gets its own folder and server, and Dispose stops
 * the server before deleting the folder. The tests cover branch and version listing, download
 * progress, the error for an unknown branch, and plugin versions filtered by the application
 * version they need.
 */
using SIMULTAN.AutoUpdate.Client;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace SIMULTAN.Tests.AutoUpdate
{
    /// <summary>
    /// The update client against the update-server stand-in on a free loopback port
    /// </summary>
    public class UpdateServiceTests : IDisposable
    {
        /// <summary>
        /// Keeps each (bytes so far, content length) pair that the download reports, in order.
        /// </summary>
        private class ListProgress : IProgress<(long totalBytes, long contentLength)>
        {
            public List<(long totalBytes, long contentLength)> Values { get; } = new List<(long totalBytes, long contentLength)>();
            public void Report((long totalBytes, long contentLength) value) { Values.Add(value); }
        }

        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly byte[] archive = Enumerable.Range(0, 250000).Select(x => (byte)x).ToArray();
        private readonly UpdateServer.UpdateServer server;
        private readonly UpdateService service;

        public UpdateServiceTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "beta"));
            var plugin = Directory.CreateDirectory(Path.Combine(folder, "stable", "plugins", "Demo")).FullName;
            // The versions are written out of order, and as text 1.10.0 would sort before 1.9.0,
            // so the listing test can tell numeric sorting from string sorting.
            foreach (var version in new[] { "1.2.0", "1.10.0", "1.9.0" })
                File.WriteAllBytes(Path.Combine(folder, "stable", version + ".zip"), archive);
            File.WriteAllBytes(Path.Combine(plugin, "1.0.0.zip"), archive);
            File.WriteAllBytes(Path.Combine(plugin, "2.0.0.zip"), archive);
            // Only plugin 2.0.0 gets a text file. Its application line sets the minimum
            // application version to 1.10.0, and its Other line becomes a dependency.
            File.WriteAllText(Path.Combine(plugin, "2.0.0.txt"), "application 1.10.0\nOther 1.1.0\n");

            // Binding to port 0 lets the system choose a free port, which is read back and
            // released so the server can take it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            server = new UpdateServer.UpdateServer(port, folder);
            server.Start();
            service = new UpdateService($"http://127.0.0.1:{port}/");
        }

        public void Dispose()
        {
            server.Stop();
            Directory.Delete(folder, true);
        }

        [Fact]
        public async Task ListsBranchesAndVersionsAndTheHighestIsLatest()
        {
            Assert.Equal(new[] { "beta", "stable" }, await service.GetBranches());
            Assert.Equal(new[] { new Version(1, 2, 0), new Version(1, 9, 0), new Version(1, 10, 0) }, await service.GetVersions("stable"));
            Assert.Equal(new Version(1, 10, 0), await service.GetLatest("stable"));
        }

        [Fact]
        public async Task DownloadWritesTheZipAndReportsProgress()
        {
            var target = Path.Combine(folder, "download.zip");
            var progress = new ListProgress();

            await service.Download("stable", new Version(1, 9, 0), target, progress);

            Assert.Equal(archive, File.ReadAllBytes(target));
            Assert.True(progress.Values.Count > 1);
            // The archive is 250000 bytes, so the last report must show all of them received out
            // of a content length of the same size.
            Assert.Equal((archive.LongLength, archive.LongLength), progress.Values.Last());
        }

        [Fact]
        public async Task UnknownBranchRaisesUpdateExceptionWithTheServersStatus()
        {
            var exception = await Assert.ThrowsAsync<UpdateException>(() => service.GetVersions("nightly"));

            Assert.Equal(HttpStatusCode.NotFound, exception.StatusCode);
            Assert.Contains("nightly", exception.Message);
        }

        [Fact]
        public async Task PluginVersionsNeedingANewerApplicationAreLeftOut()
        {
            // With application 1.9.0, plugin 2.0.0 is left out because its text file asks for
            // 1.10.0, while 1.0.0 has no such file and stays.
            Assert.Equal(new[] { new Version(1, 0, 0) }, await service.GetPluginsCompatibleVersions("stable", "Demo", new Version(1, 9, 0)));
            Assert.Equal(new Version(2, 0, 0), await service.GetLatestPlugin("stable", "Demo"));
            Assert.Equal(new Version(1, 10, 0), await service.GetMinimumApplicationVersion("stable", "Demo", new Version(2, 0, 0)));

            var info = await service.GetPluginInfo("stable", "Demo", new Version(2, 0, 0));
            // The application line is not reported as a dependency; only the Other line is.
            Assert.Equal(("Other", new Version(1, 1, 0)), info.dependencies.Single());
        }
    }
}
