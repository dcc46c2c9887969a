/*
 * Calls the auto-update web API through one shared HttpClient, whose base address, 20-second
 * timeout and JSON Accept header are set once in the constructor. Every query sends a GET under
 * api/SimultanAutoUpdate and deserializes the JSON body on success. On any non-success status it
 * reads the body as text and throws UpdateException with that status. The download methods stream
 * a package into a file and report byte progress. Two private helpers rename an installed
 * application's files to ".todelete" and merge a zip into a directory. Their progress reports
 * cover the 30–60 and 60–90 percent bands of one larger operation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace SIMULTAN.AutoUpdate.Client
{
    public class UpdateService
    {
        /// <summary>
        /// Created once per service and reused by every call; all request paths are relative to its
        /// BaseAddress.
        /// </summary>
        private readonly HttpClient client;

        /// <summary>
        /// The boolean the server returns is read and then discarded, so the call only signals
        /// success or throws UpdateException.
        /// </summary>
        public async Task Refresh()
        {
            HttpResponseMessage response = await client.GetAsync("api/SimultanAutoUpdate/refresh");
            if (response.IsSuccessStatusCode)
            {
                await response.Content.ReadAsAsync<bool>();
            }
            else
            {
                var statusCode = response.StatusCode;
                var reason = await response.Content.ReadAsStringAsync();
                throw new UpdateException(statusCode, reason);
            }
        }

        /// <summary>
        /// The Uri constructor throws if serverUrl is not an absolute URI. Requests taking longer
        /// than 20 seconds are cancelled by HttpClient.
        /// </summary>
        public UpdateService(string serverUrl)
        {
            client = new HttpClient();
            client.BaseAddress = new Uri(serverUrl);
            client.Timeout = new TimeSpan(0, 0, 0, 20);
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

        }

        public async Task<IEnumerable<string>> GetBranches()
        {
            IEnumerable<string> branches = null;

            HttpResponseMessage response = await client.GetAsync("api/SimultanAutoUpdate/branches");
            if (response.IsSuccessStatusCode)
            {
                branches = await response.Content.ReadAsAsync<IEnumerable<string>>();
            }
            else
            {
                var statusCode = response.StatusCode;
                var reason = await response.Content.ReadAsStringAsync();
                throw new UpdateException(statusCode, reason);
            }

            return branches;
        }

        /// <summary>
        /// The branch name is inserted into the path as given, without escaping.
        /// </summary>
        public async Task<IEnumerable<Version>> GetVersions(string branch)
        {
            IEnumerable<Version> versions = null;

            HttpResponseMessage response = await client.GetAsync($"api/SimultanAutoUpdate/branches/{branch}/versions");
            if (response.IsSuccessStatusCode)
            {
                versions = await response.Content.ReadAsAsync<IEnumerable<Version>>();
            }
            else
            {
                var statusCode = response.StatusCode;
                var reason = await response.Content.ReadAsStringAsync();
                throw new UpdateException(statusCode, reason);
            }

            return versions;
        }

        public async Task<Version> GetLatest(string branch)
        {
            Version latest = null;

            HttpResponseMessage response = await client.GetAsync($"api/SimultanAutoUpdate/branches/{branch}/latest");
            if (response.IsSuccessStatusCode)
            {
                latest = await response.Content.ReadAsAsync<Version>();
            }
            else
            {
                var statusCode = response.StatusCode;
                var reason = await response.Content.ReadAsStringAsync();
                throw new UpdateException(statusCode, reason);
            }

            return latest;
        }

        /// <summary>
        /// Here the version goes through string.Format, which uses Version.ToString() with all
        /// defined components. DownloadPlugin instead trims its version to three parts.
        /// </summary>
        public async Task Download(string branch, Version version, string targetFile, IProgress<(long totalBytes, long contentLength)> progress = null)
        {
            // ResponseHeadersRead returns once the headers arrive, so the body is streamed to disk
            // rather than buffered in memory first.
            var response = await client.GetAsync(string.Format("api/SimultanAutoUpdate/branches/{0}/versions/{1}", branch, version), HttpCompletionOption.ResponseHeadersRead);
            if (response.IsSuccessStatusCode)
            {
                var len = response.Content.Headers.ContentLength;
                // FileMode.Create overwrites an existing target file or creates a new one.
                using (var fs = new FileStream(targetFile, FileMode.Create))
                {
                    using (var download = await response.Content.ReadAsStreamAsync())
                    {
                        if (progress == null)
                        {
                            // Without a progress sink the content is copied straight into the
                            // file, and the opened download stream is only disposed.
                            await response.Content.CopyToAsync(fs);
                            return;
                        }
                        else
                        {
                            // Wraps the caller's sink so that each running byte total is paired
                            // with the Content-Length header value.
                            var prog = new UpdaterProgress<long>(totalBytes => progress.Report((totalBytes, len.Value)));
                            await download.CopyToAsync(fs, 1024 * 100, prog);
                            // A final report of (length, length) tells the caller the copy has
                            // finished, whatever the last chunk total was.
                            progress.Report((len.Value, len.Value));
                            return;
                        }
                    }
                }
            }
            else
            {
                var statusCode = response.StatusCode;
                var reason = await response.Content.ReadAsStringAsync();
                throw new UpdateException(statusCode, reason);
            }
        }

        public async Task<IEnumerable<Version>> GetPluginsCompatibleVersions(string branch, string plugin, Version applicationVersion = null)
        {
            IEnumerable<Version> versions = null;

            var address = $"api/SimultanAutoUpdate/branches/{branch}/plugins/{plugin}/versions";
            if (applicationVersion != null)
                address += $"?applicationVersion={applicationVersion.ToString(3)}";
            
            HttpResponseMessage response = await client.GetAsync(address);
            if (response.IsSuccessStatusCode)
            {
                versions = await response.Content.ReadAsAsync<IEnumerable<Version>>();
            }
            else
            {
                var statusCode = response.StatusCode;
                var reason = await response.Content.ReadAsStringAsync();
                throw new UpdateException(statusCode, reason);
            }

            return versions;
        }

        /// <summary>
        /// Builds the address the same way as GetPluginsCompatibleVersions, but the server returns
        /// a single version.
        /// </summary>
        public async Task<Version> GetLatestPlugin(string branch, string plugin, Version applicationVersion = null)
        {
            Version latest = null;

            var address = $"api/SimultanAutoUpdate/branches/{branch}/plugins/{plugin}/latest";
            if (applicationVersion != null)
                address += $"?applicationVersion={applicationVersion.ToString(3)}";

            HttpResponseMessage response = await client.GetAsync(address);
            if (response.IsSuccessStatusCode)
            {
                latest = await response.Content.ReadAsAsync<Version>();
            }
            else
            {
                var statusCode = response.StatusCode;
                var reason = await response.Content.ReadAsStringAsync();
                throw new UpdateException(statusCode, reason);
            }

            return latest;
        }

        public async Task DownloadPlugin(string branch, string plugin, Version targetVersion, string targetFile, IProgress<(long totalBytes, long contentLength)> progress = null)
        {
            // The version is formatted with ToString(3), which throws ArgumentException if the
            // Version has fewer than three components.
            var response = await client.GetAsync($"api/SimultanAutoUpdate/branches/{branch}/plugins/{plugin}/versions/{targetVersion.ToString(3)}", HttpCompletionOption.ResponseHeadersRead);
            if (response.IsSuccessStatusCode)
            {
                var len = response.Content.Headers.ContentLength;
                using (var fs = new FileStream(targetFile, FileMode.Create))
                {
                    using (var download = await response.Content.ReadAsStreamAsync())
                    {
                        if (progress == null)
                        {
                            await response.Content.CopyToAsync(fs);
                            return;
                        }
                        else
                        {
                            var prog = new UpdaterProgress<long>(totalBytes => progress.Report((totalBytes, len.Value)));
                            await download.CopyToAsync(fs, 1024 * 100, prog);
                            progress.Report((len.Value, len.Value));
                            return;
                        }
                    }
                }
            }
            else
            {
                var statusCode = response.StatusCode;
                var reason = await response.Content.ReadAsStringAsync();
                throw new UpdateException(statusCode, reason);
            }
        }

        /// <summary>
        /// The result is the lowest application version that the given plugin version needs, as
        /// reported by the server.
        /// </summary>
        public async Task<Version> GetMinimumApplicationVersion(string branch, string plugin, Version pluginVersion)
        {
            Version minimumApplicationVersion = null;

            var address = $"api/SimultanAutoUpdate/branches/{branch}/plugins/{plugin}/versions/{pluginVersion.ToString(3)}/minappversion";
            
            HttpResponseMessage response = await client.GetAsync(address);
            if (response.IsSuccessStatusCode)
            {
                minimumApplicationVersion = await response.Content.ReadAsAsync<Version>();
            }
            else
            {
                var statusCode = response.StatusCode;
                var reason = await response.Content.ReadAsStringAsync();
                throw new UpdateException(statusCode, reason);
            }

            return minimumApplicationVersion;
        }

        /// <summary>
        /// Returns the version of a plugin and the plugins (with their lowest versions) it depends on
        /// </summary>
        public async Task<(Version version, List<(string plugin, Version version)> dependencies)> GetPluginInfo(string branch, string plugin, Version pluginVersion)
        {
            var address = $"api/SimultanAutoUpdate/branches/{branch}/plugins/{plugin}/versions/{pluginVersion.ToString(3)}/info";

            HttpResponseMessage response = await client.GetAsync(address);
            if (response.IsSuccessStatusCode)
            {
                // The JSON is deserialized straight into a named tuple holding the plugin version
                // and its list of dependency name/version pairs.
                return await response.Content.ReadAsAsync<(Version version, List<(string plugin, Version version)> dependencies)>();
            }
            else
            {
                var statusCode = response.StatusCode;
                var reason = await response.Content.ReadAsStringAsync();
                throw new UpdateException(statusCode, reason);
            }
        }

        /// <summary>
        /// These files are left in place when they sit directly in the application directory; a
        /// file with the same name deeper down is still renamed.
        /// </summary>
        static readonly List<string> excludeNames = new List<string>(new string[] { "todelete.txt", "download.zip" });

        #region Private methods

        /// <summary>
        /// Walks the directory tree depth-first, renaming every file to name + ".todelete" and
        /// writing its path, relative to the application directory, to sw. The done counter is
        /// passed by ref, so all recursive calls share one count.
        /// </summary>
        private void RenameRecursive(DirectoryInfo currentDir, DirectoryInfo applicationDirectory, StreamWriter sw, IProgress<(double percentage, string task, bool doneStep)> progress, ref int done)
        {
            // Counts every file under the application directory, both top-level and nested, and is
            // recomputed on each recursive call. The percentage is 30 plus done/total times 30,
            // e.g. 25 of 100 gives 37.5.
            var totalNum = applicationDirectory.EnumerateFiles().Count() +
                applicationDirectory.EnumerateDirectories().AsParallel().SelectMany(di => di.EnumerateFiles("*.*", SearchOption.AllDirectories)).Count();
            var progtext = "Removing old application {1} / {0}";
            progress.Report((30 + (double)done / totalNum * 30, string.Format(progtext, totalNum, done), true));
            foreach (var file in currentDir.EnumerateFiles())
            {
                done++;
                // The exclusion applies only while iterating the application directory itself.
                if (!excludeNames.Contains(file.Name) || currentDir != applicationDirectory)
                {
                    try
                    {
                        var newName = file.FullName + ".todelete";
                        file.MoveTo(newName);
                        // Removes the application directory path and its separator, e.g.
                        // "lib\a.dll.todelete" for a file in the "lib" subfolder.
                        sw.WriteLine(newName.Substring(applicationDirectory.FullName.Length + 1));
                        if (done % 10 == 0)
                        {
                            progress.Report((30 + (double)done / totalNum * 30, string.Format(progtext, totalNum, done), true));
                            // Reports and pauses half a second when the running count reaches a
                            // multiple of ten here; done also counts skipped files.
                            Thread.Sleep(500);
                        }
                    }
                    catch (Exception)
                    {
                        // A file that cannot be renamed is written to the console and left out of
                        // sw, and the walk continues.
                        Console.WriteLine("Failed to rename {0}", file.FullName);
                    }
                }
            }
            // Reports once more after this directory's files, before recursing into its
            // subdirectories.
            progress.Report((30 + (double)done / totalNum * 30, string.Format(progtext, totalNum, done), true));
            foreach (var dir in currentDir.EnumerateDirectories())
            {
                RenameRecursive(dir, applicationDirectory, sw, progress, ref done);
            }
        }

        /// <summary>
        /// Extracts the archive over the existing target directory, overwriting files that already
        /// exist, and reports progress from 60 to 90 percent.
        /// </summary>
        private void ExtractMergeZip(string archivePath, DirectoryInfo target, IProgress<(double percentage, string task, bool doneStep)> progress)
        {
            using (var archive = System.IO.Compression.ZipFile.Open(archivePath, System.IO.Compression.ZipArchiveMode.Read))
            {
                var totalNum = archive.Entries.Count;
                var done = 0;
                var progtext = "Unzipping new application {1} / {0}";
                var targetRoot = Path.GetFullPath(target.FullName);
                // A trailing separator is added so the prefix check below cannot match a sibling
                // folder such as "App2" for target "App".
                if (!targetRoot.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                    targetRoot += Path.DirectorySeparatorChar;
                progress.Report((60, string.Format(progtext, totalNum, done), false));
                foreach (var entry in archive.Entries)
                {
                    // Only entries whose path has an extension are extracted. Folder entries and
                    // files without an extension are skipped but still counted.
                    if (!String.IsNullOrEmpty(Path.GetExtension(entry.FullName)))
                    {
                        var file = Path.GetFullPath(Path.Combine(targetRoot, entry.FullName));
                        // An entry whose resolved path leaves the target root, e.g. "..\x.dll",
                        // stops the whole extraction with InvalidDataException. Files written
                        // before it stay on disk.
                        if (!file.StartsWith(targetRoot, StringComparison.OrdinalIgnoreCase))
                            throw new InvalidDataException(string.Format("Archive entry {0} lies outside of the target directory", entry.FullName));
                        var path = Path.GetDirectoryName(file);
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        // no need to actually have another folder, we are merging this into the existing application
                        if (!String.IsNullOrEmpty(entry.Name))
                        {
                            // The true argument overwrites a file that already exists at the
                            // destination.
                            entry.ExtractToFile(file, true);
                        }
                    }
                    done++;
                    if (done % 10 == 0)
                        progress.Report((60 + (double)done / totalNum * 30, string.Format(progtext, totalNum, done), true));
                }
                // A final report at 90 percent, since the periodic reports only come on every
                // tenth entry.
                progress.Report((90, string.Format(progtext, totalNum, done), true));
            }
        }

        #endregion
    }
}
