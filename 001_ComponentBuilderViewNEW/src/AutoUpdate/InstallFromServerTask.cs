/*
 * Downloads one plugin version from the update service and installs and loads it without
 * restarting. Run makes sure the plugin directory exists and downloads the archive into it. It
 * extracts the archive there and hands the directory to the plugin manager, adding each loaded
 * plugin. Progress runs 0–10 for setup, 10–60 for download, 60–100 for unzip. Nothing already in
 * the directory is renamed first, unlike the updater tasks.
 */
using SIMULTAN.AutoUpdate.Client;
using SIMULTAN.Exceptions;
using SIMULTAN.UI.Progress;
using System;
using System.IO;
using System.Threading.Tasks;

namespace ComponentBuilder.ViewNEW.AutoUpdate
{
    public class InstallFromServerTask : IUpdaterTask
    {
        DirectoryInfo pluginDirectory;
        UpdateService updateService;
        Version targetVersion;
        string plugin;
        string branch;

        public bool ContinueOnError => true;

        public InstallFromServerTask(string plugin, string branch, Version targetVersion, DirectoryInfo pluginDirectory, UpdateService updateService)
        {
            this.plugin = plugin;
            this.branch = branch;
            this.targetVersion = targetVersion;
            this.pluginDirectory = pluginDirectory;
            this.updateService = updateService;
        }

        public bool Run(IProgress<(double progress, string message, bool forceRefresh)> progress)
        {
            // Example: 30 of 60 units downloaded reports 10 + 0.5*50 = 35.
            var downloadProgress = new ActionProgress<(long current, long max)>(x => progress.Report((10 + ((double)x.current / x.max * 50.0), string.Format(SIMULTAN.Lang.CM_UPDATER_DOWNLOADING_PROGRESS, x.current, x.max), true)));
            var unzipProgress = new ActionProgress<(int current, int max)>(x => progress.Report((60.0 + (double)x.current / x.max * 40.0, string.Format(SIMULTAN.Lang.CM_UPDATER_UNZIP_PROGRESS, x.current, x.max), true)));

            try
            {
                progress.Report((0, string.Format(SIMULTAN.Lang.CM_PLUGIN_INSTALL, plugin), false));

                if (!pluginDirectory.Exists)
                    pluginDirectory.Create();
                // Refresh drops the DirectoryInfo's cached state so later uses see the folder just
                // created.
                pluginDirectory.Refresh();

                progress.Report((10, SIMULTAN.Lang.CM_UPDATER_DOWNLOADING, false));
                // The archive lives inside the directory it is extracted into, so it is still
                // present when LoadPlugin scans the folder.
                string archivePath = Path.Combine(pluginDirectory.FullName, "download.zip");
                var t = Task.Run(async () => await updateService.DownloadPlugin(branch, plugin, targetVersion, archivePath, downloadProgress));
                // A download failure surfaces here as an exception and skips extraction and
                // loading.
                t.Wait();

                progress.Report((60, SIMULTAN.Lang.CM_UPDATER_UNZIP, false));
                Updater.ExtractZip(archivePath, pluginDirectory, unzipProgress);

                // Load plugin
                var plugins = Util.ComponentBuilderPluginManager.Instance.LoadPlugin(pluginDirectory);
                // LoadPlugin may return several plugins from one directory; each one is added with
                // the flag set to true.
                foreach (var item in plugins)
                {
                    Util.ComponentBuilderPluginManager.Instance.AddPlugin(item.plugin, item.types, true);
                }
                
                progress.Report((100, SIMULTAN.Lang.CM_PLUGIN_ZIPINSTALL_DONE, false));
                // Deleted only on success; a failed install leaves download.zip behind.
                File.Delete(archivePath);

                return true;
            }
            catch (Exception ex)
            {
                progress.Report((100, string.Format(SIMULTAN.Lang.CM_PLUGIN_SERVERINSTALL_FAILED, plugin), false));
                ExceptionToFileWriter.Write(ex);
                return false;
            }
        }
    }
}
