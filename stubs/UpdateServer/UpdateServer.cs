// Stand-in for the update server (the "SimultanAutoUpdate" web service) that
// 003_SIMULTANAutoUpdateClient/src/UpdateService.cs calls. It answers every route of that client from a
// folder of version zips and listens on 127.0.0.1 only.
//
// Start:  UpdateServer.exe <port> <folder>      (serves http://127.0.0.1:<port>/, Ctrl+C stops it)
//
// Layout of <folder>:
//   <folder>/<branch>/<version>.zip                    a version of the application, e.g. stable/1.2.3.zip
//   <folder>/<branch>/plugins/<plugin>/<version>.zip   a version of a plugin, e.g. stable/plugins/Demo/1.0.0.zip
//   <folder>/<branch>/plugins/<plugin>/<version>.txt   optional: what that plugin version needs, one "<id> <version>"
//                                                      a line; the id "application" gives the minimum application
//                                                      version, every other id is a plugin it depends on
// The branches are the folder's sub-folders, the latest version is the highest. The folder is scanned at the
// start and again on "refresh".
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace UpdateServer
{
    /// <summary>
    /// A small HTTP server that answers the routes of the update client from a folder of version zips
    /// </summary>
    public class UpdateServer
    {
        #region Nested types

        /// <summary>
        /// A version of the application or of a plugin: its zip and, for plugins, what it needs
        /// </summary>
        private class Package
        {
            public Version Version { get; set; }
            public FileInfo Archive { get; set; }
            public Version MinimumApplicationVersion { get; set; }
            public List<(string plugin, Version version)> Dependencies { get; } = new List<(string plugin, Version version)>();
        }

        #endregion

        private const string routePrefix = "api/SimultanAutoUpdate/";

        private readonly DirectoryInfo folder;
        private readonly HttpListener listener = new HttpListener();
        private Dictionary<string, List<Package>> applicationVersions;
        private Dictionary<(string branch, string plugin), List<Package>> pluginVersions;

        /// <summary>
        /// Creates a server for http://127.0.0.1:port/ that serves the given folder
        /// </summary>
        public UpdateServer(int port, string folder)
        {
            this.folder = new DirectoryInfo(folder);
            this.listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        }

        public static void Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out var port))
            {
                Console.WriteLine("Usage: UpdateServer.exe <port> <folder>");
                return;
            }

            var server = new UpdateServer(port, args[1]);
            server.Start();
            Console.WriteLine("Serving {0} on http://127.0.0.1:{1}/, Ctrl+C stops", args[1], port);

            var stopped = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped.Set(); };
            stopped.WaitOne();
            server.Stop();
        }

        #region Start and stop

        /// <summary>
        /// Scans the folder and starts answering requests
        /// </summary>
        public void Start()
        {
            Scan();
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await listener.GetContextAsync();
                    }
                    catch (Exception) when (!listener.IsListening)
                    {
                        return;
                    }
                    _ = Task.Run(() => Answer(context));
                }
            });
        }

        /// <summary>
        /// Stops answering requests
        /// </summary>
        public void Stop()
        {
            listener.Close();
        }

        #endregion

        #region Folder

        private void Scan()
        {
            var applications = new Dictionary<string, List<Package>>();
            var plugins = new Dictionary<(string branch, string plugin), List<Package>>();
            foreach (var branch in folder.EnumerateDirectories())
            {
                applications.Add(branch.Name, ScanPackages(branch));
                var pluginFolder = new DirectoryInfo(Path.Combine(branch.FullName, "plugins"));
                if (pluginFolder.Exists)
                {
                    foreach (var plugin in pluginFolder.EnumerateDirectories())
                        plugins.Add((branch.Name, plugin.Name), ScanPackages(plugin));
                }
            }
            applicationVersions = applications;
            pluginVersions = plugins;
        }

        private static List<Package> ScanPackages(DirectoryInfo directory)
        {
            var packages = new List<Package>();
            foreach (var archive in directory.EnumerateFiles("*.zip"))
            {
                if (!Version.TryParse(Path.GetFileNameWithoutExtension(archive.Name), out var version))
                    continue;

                var package = new Package { Version = version, Archive = archive };
                var needs = Path.ChangeExtension(archive.FullName, ".txt");
                if (File.Exists(needs))
                {
                    foreach (var line in File.ReadAllLines(needs).Where(x => !string.IsNullOrWhiteSpace(x)))
                    {
                        var parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        if (parts[0] == "application")
                            package.MinimumApplicationVersion = Version.Parse(parts[1]);
                        else
                            package.Dependencies.Add((parts[0], Version.Parse(parts[1])));
                    }
                }
                packages.Add(package);
            }
            return packages.OrderBy(x => x.Version).ToList();
        }

        #endregion

        #region Routes

        private void Answer(HttpListenerContext context)
        {
            try
            {
                var path = context.Request.Url.AbsolutePath;
                var start = path.IndexOf(routePrefix, StringComparison.OrdinalIgnoreCase);
                if (start < 0)
                    throw new KeyNotFoundException("Unknown route " + path);
                var route = path.Substring(start + routePrefix.Length).Split('/').Select(Uri.UnescapeDataString).ToArray();
                Version.TryParse(context.Request.QueryString["applicationVersion"], out var applicationVersion);

                if (route.Length == 1 && route[0] == "refresh")
                {
                    Scan();
                    WriteJson(context, true);
                }
                else if (route.Length == 1 && route[0] == "branches")
                    WriteJson(context, applicationVersions.Keys.OrderBy(x => x));
                else if (route.Length >= 3 && route[0] == "branches" && route[2] != "plugins")
                    AnswerApplication(context, route, Find(applicationVersions, route[1], "Branch " + route[1]));
                else if (route.Length >= 5 && route[0] == "branches" && route[2] == "plugins")
                    AnswerPlugin(context, route, Find(pluginVersions, (route[1], route[3]), string.Format("Plugin {0} in branch {1}", route[3], route[1])),
                        applicationVersion);
                else
                    throw new KeyNotFoundException("Unknown route " + path);
            }
            catch (KeyNotFoundException e)
            {
                WriteText(context, HttpStatusCode.NotFound, e.Message);
            }
            catch (Exception e)
            {
                WriteText(context, HttpStatusCode.InternalServerError, e.Message);
            }
        }

        /// <summary>
        /// branches/{branch}/versions, branches/{branch}/latest and branches/{branch}/versions/{version}
        /// </summary>
        private static void AnswerApplication(HttpListenerContext context, string[] route, List<Package> packages)
        {
            if (route.Length == 3 && route[2] == "versions")
                WriteJson(context, packages.Select(x => x.Version.ToString()));
            else if (route.Length == 3 && route[2] == "latest")
                WriteJson(context, Latest(packages, "No version").Version.ToString());
            else if (route.Length == 4 && route[2] == "versions")
                WriteArchive(context, FindVersion(packages, route[3]).Archive);
            else
                throw new KeyNotFoundException("Unknown route " + string.Join("/", route));
        }

        /// <summary>
        /// branches/{branch}/plugins/{plugin}/ versions, latest (both for ?applicationVersion= when given),
        /// versions/{version}, versions/{version}/minappversion and versions/{version}/info
        /// </summary>
        private static void AnswerPlugin(HttpListenerContext context, string[] route, List<Package> packages, Version applicationVersion)
        {
            var compatible = packages.Where(x => applicationVersion == null || x.MinimumApplicationVersion == null ||
                x.MinimumApplicationVersion <= applicationVersion).ToList();

            if (route.Length == 5 && route[4] == "versions")
                WriteJson(context, compatible.Select(x => x.Version.ToString()));
            else if (route.Length == 5 && route[4] == "latest")
                WriteJson(context, Latest(compatible, "No compatible version").Version.ToString());
            else if (route.Length == 6 && route[4] == "versions")
                WriteArchive(context, FindVersion(packages, route[5]).Archive);
            else if (route.Length == 7 && route[4] == "versions" && route[6] == "minappversion")
                WriteJson(context, (FindVersion(packages, route[5]).MinimumApplicationVersion ?? new Version(0, 0, 0)).ToString());
            else if (route.Length == 7 && route[4] == "versions" && route[6] == "info")
            {
                var package = FindVersion(packages, route[5]);
                WriteJson(context, (package.Version.ToString(), package.Dependencies.Select(x => (x.plugin, x.version.ToString())).ToList()));
            }
            else
                throw new KeyNotFoundException("Unknown route " + string.Join("/", route));
        }

        private static TValue Find<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TKey key, string name)
        {
            if (!dictionary.TryGetValue(key, out var value))
                throw new KeyNotFoundException(name + " not found");
            return value;
        }

        private static Package Latest(List<Package> packages, string reason)
        {
            if (packages.Count == 0)
                throw new KeyNotFoundException(reason + " found");
            return packages[packages.Count - 1];
        }

        /// <summary>
        /// Finds a version, taking missing parts as 0 (1.2.3 matches 1.2.3.0)
        /// </summary>
        private static Package FindVersion(List<Package> packages, string version)
        {
            Func<Version, Version> full = x => new Version(x.Major, x.Minor, Math.Max(x.Build, 0), Math.Max(x.Revision, 0));
            var package = Version.TryParse(version, out var requested) ? packages.FirstOrDefault(x => full(x.Version) == full(requested)) : null;
            if (package == null)
                throw new KeyNotFoundException("Version " + version + " not found");
            return package;
        }

        #endregion

        #region Responses

        private static void WriteJson(HttpListenerContext context, object value)
        {
            var bytes = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static void WriteText(HttpListenerContext context, HttpStatusCode status, string text)
        {
            var bytes = System.Text.Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = (int)status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static void WriteArchive(HttpListenerContext context, FileInfo archive)
        {
            context.Response.ContentType = "application/zip";
            context.Response.ContentLength64 = archive.Length;
            using (var stream = archive.OpenRead())
            {
                stream.CopyTo(context.Response.OutputStream);
            }
            context.Response.Close();
        }

        #endregion
    }
}
