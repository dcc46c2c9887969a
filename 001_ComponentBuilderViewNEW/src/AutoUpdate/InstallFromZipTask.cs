/*
 * Installs a plugin from a local zip archive. The target folder is a subfolder of the plugin
 * folder whose name comes from parsing the archive's file name. Run extracts the archive there,
 * loads the result through the plugin manager and adds each plugin found. The source archive is
 * left untouched.
 */
using SIMULTAN.AutoUpdate.DataTransferLibrary;
using SIMULTAN.Exceptions;
using SIMULTAN.UI.Progress;
using System;
using System.IO;

namespace ComponentBuilder.ViewNEW.AutoUpdate
{
    public class InstallFromZipTask : IUpdaterTask
    {
        FileInfo zipArchive;
        DirectoryInfo pluginFolder;

        public bool ContinueOnError => true;

        public InstallFromZipTask(FileInfo zipArchive, DirectoryInfo pluginFolder)
        {
            this.zipArchive = zipArchive;
            this.pluginFolder = pluginFolder;
        }

        public bool Run(IProgress<(double progress, string message, bool forceRefresh)> progress)
        {
            // Unzip is the only counted step, so it fills the whole 0–100 range.
            var unzipProgress = new ActionProgress<(int current, int max)>(x => progress.Report(((double)x.current / x.max * 100.0, string.Format(SIMULTAN.Lang.CM_UPDATER_UNZIP_PROGRESS, x.current, x.max), true)));

            try
            {
                progress.Report((0, SIMULTAN.Lang.CM_PLUGIN_INSTALL, false));

                // Determine installation folder
                var name = SimPluginParser.ParsePluginArchiveName(zipArchive.Name);
                // Example: with pluginFolder "<plugins>" and a parsed name "Foo", files go to
                // "<plugins>\Foo".
                DirectoryInfo destination = new DirectoryInfo(Path.Combine(pluginFolder.FullName, name.name));

                // Extract zip
                progress.Report((0, SIMULTAN.Lang.CM_UPDATER_UNZIP, false));
                Updater.ExtractZip(zipArchive.FullName, destination, unzipProgress);

                // Load plugin
                var plugins = Util.ComponentBuilderPluginManager.Instance.LoadPlugin(destination);
                // Each plugin returned for the folder is added with the flag set to true.
                foreach (var item in plugins)
                {
                    Util.ComponentBuilderPluginManager.Instance.AddPlugin(item.plugin, item.types, true);
                }
                
                progress.Report((100, SIMULTAN.Lang.CM_PLUGIN_ZIPINSTALL_DONE, false));

                return true;
            }
            catch (Exception ex)
            {
                // The message names the archive's full path so the user can tell which zip failed.
                progress.Report((100, string.Format(SIMULTAN.Lang.CM_PLUGIN_ZIPINSTALL_FAILED, zipArchive.FullName), false));
                ExceptionToFileWriter.Write(ex);
                return false;
            }
        }
    }
}
