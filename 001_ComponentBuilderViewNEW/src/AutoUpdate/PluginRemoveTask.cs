/*
 * Uninstalls a plugin in three steps. It removes the plugin's entry from the installed-plugins
 * setting, removes its assembly from the plugin manager, and then passes the plugin directory to
 * Updater.RenameRecursive with a todelete.txt log written inside that directory. The rename
 * counter alone drives progress from 0 to 100.
 */
using SIMULTAN.Exceptions;
using SIMULTAN.UI.Progress;
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;

namespace ComponentBuilder.ViewNEW.AutoUpdate
{
    public class PluginRemoveTask : IUpdaterTask
    {
        Assembly pluginAssembly;
        DirectoryInfo pluginDirectory;
        string displayName;
        /// <summary>
        /// Key into AppSettings.InstalledPlugins; displayName is used only in messages.
        /// </summary>
        string updateName;

        public PluginRemoveTask(DirectoryInfo pluginDirectory, string displayName, string updateName, Assembly pluginAssembly)
        {
            this.pluginDirectory = pluginDirectory;
            this.displayName = displayName;
            this.updateName = updateName;
            this.pluginAssembly = pluginAssembly;
        }

        public bool ContinueOnError => true;

        public bool Run(IProgress<(double progress, string message, bool forceRefresh)> progress)
        {
            var renameProgress = new ActionProgress<(int current, int max)>(x => progress.Report(((double)x.current / x.max * 100.0, string.Format(SIMULTAN.Lang.CM_UPDATER_REMOVEOLD_PROGRESS, x.current, x.max), true)));

            try
            {
                // Failures in any step are caught below, logged to file and reported as false.
                progress.Report((0, string.Format(SIMULTAN.Lang.CM_UPDATER_REMOVING, displayName), false));

                // Unlist
                Settings.AppSettings.Instance.InstalledPlugins.Remove(updateName);

                // Remove assembly
                Util.ComponentBuilderPluginManager.Instance.RemovePlugin(pluginAssembly);

                // If renaming throws after this point, the settings entry and manager registration
                // are already gone and are not restored.
                progress.Report((0, SIMULTAN.Lang.CM_UPDATER_REMOVEOLD, false));
                using (StreamWriter logWriter = new StreamWriter(Path.Combine(pluginDirectory.FullName, "todelete.txt")))
                {
                    int renameCounter = 0;
                    // An empty pattern list is passed, unlike the application updater, which
                    // passes one for its plugins subfolder.
                    Updater.RenameRecursive(pluginDirectory,
                        new List<Regex>() { },
                        pluginDirectory, logWriter, renameProgress, ref renameCounter);
                }

                progress.Report((100, string.Format(SIMULTAN.Lang.CM_UPDATER_REMOVED, displayName), false));

                return true;
            }
            catch (Exception ex)
            {
                progress.Report((100, string.Format(SIMULTAN.Lang.CM_UPDATER_REMOVE_FAILED, displayName), false));
                ExceptionToFileWriter.Write(ex);
                return false;
            }
        }
    }
}
