/*
 * Drives the self-update of the application and its plugins against an update service.
 * UpdatesAvailable compares the running application and its update-enabled plugins with the latest
 * versions the service reports. Update shows a modal status window that runs the supplied tasks
 * and then offers a restart. RenameRecursive moves installed files aside as *.todelete and writes
 * their relative paths to a log writer, and ExtractZip unpacks an archive into a folder. Cleanup
 * reads a todelete.txt log of relative paths, such as RenameRecursive writes, and deletes the
 * listed files. Async service calls are wrapped so the caller blocks until they complete.
 */
using ComponentBuilder.Settings;
using SIMULTAN;
using SIMULTAN.AutoUpdate.Client;
using SIMULTAN.Plugins;
using SIMULTAN.UI.Progress;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ComponentBuilder.ViewNEW.AutoUpdate
{
    public static class Updater
    {
        /// <summary>
        /// File names RenameRecursive leaves alone when they sit directly in the application
        /// directory, so the deletion log and a download.zip are not themselves marked for
        /// deletion.
        /// </summary>
        static readonly List<string> excludeNames = new List<string>() { "todelete.txt", "download.zip" };
        /// <summary>
        /// Deletes each file listed, as a path relative to directory, in its todelete.txt, then
        /// removes the log. Files that still exist after File.Delete are gathered in left and
        /// written into a new log, so a later call can try them again. If no file remains anywhere
        /// under directory, the directory itself is deleted recursively. Any exception ends the
        /// cleanup silently and leaves the rest for a later call.
        /// </summary>
        public static void Cleanup(DirectoryInfo directory)
        {
            try
            {
                string left = "";
                string toDeleteLog = System.IO.Path.Combine(directory.FullName, "todelete.txt");
                if (File.Exists(toDeleteLog))
                {
                    using (StreamReader sw = new StreamReader(toDeleteLog))
                    {
                        string line = "";
                        while ((line = sw.ReadLine()) != null)
                        {
                            string path = System.IO.Path.Combine(directory.FullName, line);
                            File.Delete(path);
                            if (File.Exists(path))
                            {
                                left += line + "\n";
                            }
                        }
                    }
                    File.Delete(toDeleteLog);
                }

                // Only files are counted, so a tree of empty subfolders counts as empty and is
                // removed along with the directory.
                if (!Directory.GetFiles(directory.FullName, "*.*", SearchOption.AllDirectories).Any())
                {
                    directory.Delete(true);
                }

                if (left != "")
                {
                    left.Remove(left.Length - 2, 1);
                    using (StreamWriter sw = new StreamWriter(toDeleteLog))
                    {
                        sw.Write(left);
                    }
                }
            }
            catch (Exception)
            {
                // ignore
            }
        }
        /// <summary>
        /// Runs cleanup for all plugin directories
        /// </summary>
        public static void CleanupPluginDirectories()
        {
            // Each immediate subfolder of an existing plugin directory is cleaned as its own unit.
            // Plugin directories that do not exist are skipped.
            foreach (var pluginDir in PluginManager.PluginDirectories)
            {
                if (pluginDir.Exists)
                {
                    foreach (DirectoryInfo plugin in pluginDir.EnumerateDirectories())
                    {
                        Cleanup(plugin);
                    }
                }
            }
        }

        /// <summary>
        /// Blocks in a modal dialog while the status window runs the tasks. Only an explicit true
        /// in UpdateSuccessful leads to the restart prompt, so a failed run, or a null left by a
        /// run that never finished, keeps the application running.
        /// </summary>
        public static void Update(IEnumerable<IUpdaterTask> tasks, IServicesProvider serviceProvider)
        {
            UpdaterStatusWindowVM statusWindowVm = new UpdaterStatusWindowVM(tasks);
            UpdaterStatusWindow statusWindow = new UpdaterStatusWindow(statusWindowVm);
            statusWindow.ShowWindowDialog();
            if (statusWindowVm.UpdateSuccessful == true)
                RestartApplication(serviceProvider);
        }

        /// <summary>
        /// Returns true at the first newer version found. The application is checked first, then
        /// each plugin that has an update name listed in the installed plugins setting. Any
        /// exception, including a service failure rethrown by the blocking waits, yields false, so
        /// an unreachable service reads as no updates.
        /// </summary>
        public static bool UpdatesAvailable()
        {
            UpdateService updateService = new UpdateService(AppSettings.Instance.UpdateServiceUri);
            try
            {
                var current = Assembly.GetEntryAssembly().GetName().Version.GetVersion(3);
                var latest = LatestVersion(updateService);
                if (latest> current)
                    return true;

                foreach (var plugin in PluginManager.Instance.Plugins)
                {
                    var info = PluginMetaData.FromPlugin(plugin, plugin.GetType().Assembly);
                    // check only update enabled plugins
                    if (info.UpdateName != null && AppSettings.Instance.InstalledPlugins.Contains(info.UpdateName))
                    {
                        var pluginCurrent = plugin.GetType().Assembly.GetName().Version.GetVersion(3);
                        // Passes the application version as returned by GetVersion(3), not the
                        // full entry assembly version that the shorter overload falls back to.
                        var pluginLatest = PluginLatestVersion(info.UpdateName, updateService, current);
                        if (pluginCurrent < pluginLatest)
                            return true;
                    }
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static Version LatestVersion (UpdateService updateService)
        {
            return LatestVersion(updateService, AppSettings.Instance.UpdateServiceBranch);
        }
        /// <summary>
        /// Runs the service call on the thread pool and blocks until it finishes. If the call
        /// fails, Wait rethrows the failure wrapped in an AggregateException.
        /// </summary>
        public static Version LatestVersion(UpdateService updateService, string branch)
        {
            Version latestVersion = null;
            Task.Run(async () => {latestVersion = await updateService.GetLatest(branch);}).Wait();
            return latestVersion;
        }

        public static Version PluginLatestVersion(string plugin, UpdateService updateService)
        {
            return PluginLatestVersion(plugin, updateService, null);
        }
        public static Version PluginLatestVersion(string plugin, UpdateService updateService, Version applicationVersion)
        {
            return PluginLatestVersion(plugin, updateService, applicationVersion, AppSettings.Instance.UpdateServiceBranch);
        }
        public static Version PluginLatestVersion(string plugin, UpdateService updateService, Version applicationVersion, string branch)
        {
            // A null applicationVersion falls back to the entry assembly's full version.
            if (applicationVersion == null)
                applicationVersion = Assembly.GetEntryAssembly().GetName().Version;

            Version latestVersion = null;
            Task.Run(async () => {latestVersion = await updateService.GetLatestPlugin(branch, plugin, applicationVersion);}).Wait();
            return latestVersion;
        }

        public static (Version version, List<(string plugin, Version version)> dependencies) GetPluginInfo(string plugin, Version version, UpdateService updateService)
        {
            var info = (new Version(), new List<(string plugin, Version version)>());
            Task.Run(async () => {info = await updateService.GetPluginInfo(AppSettings.Instance.UpdateServiceBranch, plugin, version);}).Wait();
            return info;
        }

        /// <summary>
        /// Walks the dependency graph of pluginId at version through the service and records in
        /// dependencies the highest version required of each plugin. A plugin is walked again only
        /// when it is new or required at a higher version, so repeated or lower requirements stop
        /// the recursion. Example: if A needs B 1.0 and later C needs B 2.0, B's entry becomes 2.0
        /// and B 2.0's own dependencies are walked; a later need for B 1.5 changes nothing.
        /// </summary>
        public static void FindDependencies(string pluginId, Version version, UpdateService updateService, Dictionary<string, Version> dependencies)
        {
            var info = GetPluginInfo(pluginId, version, updateService);
            foreach (var dependency in info.dependencies)
            {
                if (dependencies.TryGetValue(dependency.plugin, out var current))
                {
                    if (current < dependency.version)
                    {
                        dependencies[dependency.plugin] = dependency.version;
                        FindDependencies(dependency.plugin, dependency.version, updateService, dependencies);
                    }
                }
                else
                {
                    dependencies.Add(dependency.plugin, dependency.version);
                    FindDependencies(dependency.plugin, dependency.version, updateService, dependencies);
                }
            }
        }


        /// <summary>
        /// Renames every file under currentDir to its name plus .todelete and writes each new path,
        /// relative to applicationDirectory, to sw, then recurses depth-first into subfolders. done
        /// counts the files handled across the whole recursion and is reported against the total
        /// file count of applicationDirectory. A file that cannot be moved is skipped and gets no
        /// log line.
        /// </summary>
        public static void RenameRecursive(DirectoryInfo currentDir, IEnumerable<Regex> ignoreDirectories, DirectoryInfo applicationDirectory, StreamWriter sw, IProgress<(int, int)> progress, ref int done)
        {
            // ignore directories matching one of the patterns
            if (ignoreDirectories.Any(x => x.IsMatch(currentDir.FullName)))
            {
                // The files of an ignored directory, including those in its subfolders, are still
                // added to done so that progress can reach the total.
                var nFiles = currentDir.EnumerateFiles().Count() +
                    currentDir.EnumerateDirectories().AsParallel().SelectMany(di => di.EnumerateFiles("*.*", SearchOption.AllDirectories)).Count();
                done += nFiles;
                return;
            }

            // The total is counted again over the whole application tree on every call.
            var max = applicationDirectory.EnumerateFiles().Count() +
                    applicationDirectory.EnumerateDirectories().AsParallel().SelectMany(di => di.EnumerateFiles("*.*", SearchOption.AllDirectories)).Count();
            progress.Report((done, max));

            // rename all files except the excluded ones in the application directory
            foreach (var file in currentDir.EnumerateFiles())
            {
                // Counted before the exclusion check, so excluded files still advance progress.
                done++;
                // DirectoryInfo does not override ==, so this is a reference comparison. It
                // matches only when currentDir is the same object passed as applicationDirectory,
                // which holds at the top-level call if the caller passes one instance for both.
                if (excludeNames.Contains(file.Name) && currentDir == applicationDirectory) continue;

                try
                {
                    string newName = file.FullName + ".todelete";
                    file.MoveTo(newName);
                    // Example: with the application in C:\App, C:\App\bin\a.dll is logged as
                    // bin\a.dll.todelete. The + 1 drops the separator, and Cleanup later combines
                    // such lines with the directory again.
                    sw.WriteLine(newName.Substring(applicationDirectory.FullName.Length + 1));
                    if(done % 10 == 0)
                        progress.Report((done, max));
                }
                catch (Exception)
                {
                    // Can fail for multiple read, when acces is only allowed to rename new name overlaps with old etc.
                    // ignore
                }
            }
            progress.Report((done, max));
            // recursively go through all subdirectories
            foreach (var directory in currentDir.EnumerateDirectories())
            {
                RenameRecursive(directory, ignoreDirectories, applicationDirectory, sw, progress, ref done);
            }
        }

        /// <summary>
        /// Extracts the entries of archivePath into target, creating parent folders as needed and
        /// overwriting existing files. It reports (done, total entries) every ten entries and once
        /// at the end. Entries without an extension in their path are skipped, which also drops
        /// folder entries that end in a slash.
        /// </summary>
        public static void ExtractZip(string archivePath, DirectoryInfo target, IProgress<(int, int)> progress)
        {
            using (var archive = ZipFile.Open(archivePath, ZipArchiveMode.Read))
            {
                int max = archive.Entries.Count;
                int done = 0;
                progress.Report((done, max));
                string basePath = Path.GetFullPath(target.FullName);
                // Adds a trailing separator so the prefix test below cannot accept a sibling such
                // as C:\AppOld when target is C:\App.
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) && !basePath.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                    basePath += Path.DirectorySeparatorChar;
                foreach (var file in archive.Entries)
                {
                    // GetFullPath resolves .. segments, so an entry like ../x.dll ends up outside
                    // basePath and is skipped.
                    string path = Path.GetFullPath(System.IO.Path.Combine(target.FullName, file.FullName));
                    // extract only entries that have a file extension and lie inside the target directory
                    if (!string.IsNullOrEmpty(Path.GetExtension(file.FullName)) &&
                        path.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                    {
                        var parentDir = Path.GetDirectoryName(path);
                        if (!Directory.Exists(parentDir))
                            Directory.CreateDirectory(parentDir);

                        // An empty Name means the entry path ends in a separator and has no file
                        // to write.
                        if (!string.IsNullOrEmpty(file.Name))
                            file.ExtractToFile(path, true);
                    }

                    done++;
                    if (done % 10 == 0)
                        progress.Report((done, max));
                }
                progress.Report((done, max));
            }
        }

        /// <summary>
        /// Unless force is set, asks the user with a Yes/No message that defaults to No. On yes, it
        /// saves the settings and starts a hidden cmd.exe. That shell waits about one second
        /// through choice /T 1, then starts the current executable again with the original
        /// arguments, and this process is ended. Skip(1) drops the executable path that
        /// GetCommandLineArgs puts first, and each argument is quoted again after its embedded
        /// quotes are removed.
        /// </summary>
        public static void RestartApplication(IServicesProvider serviceProvider, bool force = false)
        {
            bool restart = force;
            if (!force)
                restart = serviceProvider.GetService<IMessageService>().ShowMessage(Lang.CM_UPDATER_RESTART,
                    System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxResult.No,
                    Lang.CM_UPDATER_RESTART_TITLE) == System.Windows.MessageBoxResult.Yes;

            if (restart)
            {
                // save settings
                AppSettingsIO.Save(AppSettings.Instance);

                string[] args = System.Environment.GetCommandLineArgs();
                var fileName = Process.GetCurrentProcess().MainModule.FileName;
                Process.Start(new ProcessStartInfo()
                {
                    Arguments = $"/C choice /C Y /N /D Y /T 1 & START \"\" \"" + fileName + "\" " + string.Join(" ", args.Skip(1).Select(a => "\"" + a.Replace("\"", "") + "\"")),
                    WindowStyle = ProcessWindowStyle.Hidden,
                    CreateNoWindow = true,
                    FileName = "cmd.exe"
                });
                // Kill ends the process without a normal shutdown, so the settings must be saved
                // before this line.
                Process.GetCurrentProcess().Kill();
            }
        }
    }
}
