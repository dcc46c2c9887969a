/*
 * Updates one installed plugin in place to a target version from the update service. Run downloads
 * the plugin archive into the plugin directory and passes that directory to
 * Updater.RenameRecursive with an empty pattern list and a todelete.txt log. It then extracts the
 * archive over the directory and deletes it. The steps share the bar like the application updater:
 * download 0–30, old files 30–60, unzip 60–90, done 100. Unlike the install tasks, it does not
 * reload the plugin through the manager.
 */
using SIMULTAN.AutoUpdate.Client;
using SIMULTAN.Exceptions;
using SIMULTAN.UI.Progress;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ComponentBuilder.ViewNEW.AutoUpdate
{
    public class PluginUpdaterTask : IUpdaterTask
    {
        DirectoryInfo pluginDirectory;
        UpdateService updateService;
        /// <summary>
        /// plugin identifies the package on the server; pluginName is only shown in progress
        /// messages.
        /// </summary>
        string plugin;
        string pluginName;
        Version targetVersion;
        string branch;

        /// <summary>
        /// Uses the branch from the application settings.
        /// </summary>
        public PluginUpdaterTask(DirectoryInfo pluginDirectory, UpdateService updateService, string plugin, string pluginName, Version targetVersion)
            : this(pluginDirectory, updateService, plugin, pluginName, targetVersion, Settings.AppSettings.Instance.UpdateServiceBranch)
        {
        }

        public PluginUpdaterTask(DirectoryInfo pluginDirectory, UpdateService updateService, string plugin, string pluginName, Version targetVersion, string branch)
        {
            this.pluginDirectory = pluginDirectory;
            this.updateService = updateService;
            this.plugin = plugin;
            this.targetVersion = targetVersion;
            this.pluginName = pluginName;
            this.branch = branch;
        }

        public bool ContinueOnError => true;

        public bool Run(IProgress<(double progress, string message, bool forceRefresh)> progress)
        {
            var downloadProgress = new ActionProgress<(long current, long max)>(x => progress.Report(((double)x.current / x.max * 30.0, string.Format(SIMULTAN.Lang.CM_UPDATER_DOWNLOADING_PROGRESS, x.current, x.max), true)));
            // Example: 3 of 4 items processed reports 30 + 0.75*30 = 52.5.
            var renameProgress = new ActionProgress<(int current, int max)>(x => progress.Report((30.0 + (double)x.current / x.max * 30.0, string.Format(SIMULTAN.Lang.CM_UPDATER_REMOVEOLD_PROGRESS, x.current, x.max), true)));
            var unzipProgress = new ActionProgress<(int current, int max)>(x => progress.Report((60.0 + (double)x.current / x.max * 30.0, string.Format(SIMULTAN.Lang.CM_UPDATER_UNZIP_PROGRESS, x.current, x.max), true)));

            try
            {
                progress.Report((0, string.Format(SIMULTAN.Lang.CM_UPDATER_PLUGIN, pluginName), false));

                progress.Report((0, SIMULTAN.Lang.CM_UPDATER_DOWNLOADING, false));
                string archivePath = Path.Combine(pluginDirectory.FullName, "download.zip");
                var t = Task.Run(async () => await updateService.DownloadPlugin(branch, plugin, targetVersion, archivePath, downloadProgress));
                // A failed download throws here, so the existing plugin files are never renamed or
                // overwritten.
                t.Wait();

                progress.Report((30, SIMULTAN.Lang.CM_UPDATER_REMOVEOLD, false));
                // The log file is opened inside the directory being processed and is closed before
                // extraction starts.
                using (StreamWriter logWriter = new StreamWriter(Path.Combine(pluginDirectory.FullName, "todelete.txt")))
                {
                    int renameCounter = 0;
                    Updater.RenameRecursive(pluginDirectory,
                        new List<Regex>() { },
                        pluginDirectory, logWriter, renameProgress, ref renameCounter);
                }

                progress.Report((60, SIMULTAN.Lang.CM_UPDATER_UNZIP, false));
                Updater.ExtractZip(archivePath, pluginDirectory, unzipProgress);

                progress.Report((100, string.Format(SIMULTAN.Lang.CM_UPDATER_PLUGIN_DONE, pluginName), false));
                // Removed only after a successful extract; the catch path leaves the archive on
                // disk.
                File.Delete(archivePath);

                return true;
            }
            catch (Exception ex)
            {
                progress.Report((100, string.Format(SIMULTAN.Lang.CM_UPDATER_PLUGIN_FAILED, pluginName), false));
                ExceptionToFileWriter.Write(ex);
                return false;
            }
        }
    }
}
