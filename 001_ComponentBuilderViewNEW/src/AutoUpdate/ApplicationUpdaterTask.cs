/*
 * Replaces the installed application with a downloaded version while leaving the plugins folder to
 * be handled apart. Run downloads the target version's archive into the application directory and
 * passes the whole directory tree to Updater.RenameRecursive, which writes through a log file
 * named todelete.txt. It then extracts the archive over the directory and deletes it. The three
 * sub-steps map their own counters onto one 0–100 bar: download 0–30, old files 30–60, unzip
 * 60–90, and 100 on completion.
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
    public class ApplicationUpdaterTask : IUpdaterTask
    {
        DirectoryInfo applicationDirectory;
        UpdateService updateService;
        Version targetVersion;
        string branch;

        /// <summary>
        /// False here, while every plugin task returns true.
        /// </summary>
        public bool ContinueOnError => false;

        /// <summary>
        /// Takes the branch from the application settings; use the other constructor to pick a
        /// branch explicitly.
        /// </summary>
        public ApplicationUpdaterTask(DirectoryInfo applicationDirectory, UpdateService updateService, Version targetVersion)
            : this(applicationDirectory, updateService, targetVersion, Settings.AppSettings.Instance.UpdateServiceBranch)
        {}

        public ApplicationUpdaterTask(DirectoryInfo applicationDirectory, UpdateService updateService, Version targetVersion, string branch)
        {
            this.applicationDirectory = applicationDirectory;
            this.updateService = updateService;
            this.targetVersion = targetVersion;
            this.branch = branch;
        }

        public bool Run(IProgress<(double progress, string message, bool forceRefresh)> progress)
        {
            // Example: 5 of 10 units downloaded reports 5/10*30 = 15; the true flag asks the
            // receiver to refresh at once.
            var downloadProgress = new ActionProgress<(long current, long max)>(x => progress.Report(((double)x.current / x.max * 30.0, string.Format(SIMULTAN.Lang.CM_UPDATER_DOWNLOADING_PROGRESS, x.current, x.max), true)));
            var renameProgress = new ActionProgress<(int current, int max)>(x => progress.Report((30.0 + (double)x.current / x.max * 30.0, string.Format(SIMULTAN.Lang.CM_UPDATER_REMOVEOLD_PROGRESS, x.current, x.max), true)));
            var unzipProgress = new ActionProgress<(int current, int max)>(x => progress.Report((60.0 + (double)x.current / x.max * 30.0, string.Format(SIMULTAN.Lang.CM_UPDATER_UNZIP_PROGRESS, x.current, x.max), true)));

            try
            {
                progress.Report((0, SIMULTAN.Lang.CM_UPDATER_APP, false));

                progress.Report((0, SIMULTAN.Lang.CM_UPDATER_DOWNLOADING, false));
                string downloadPath = Path.Combine(applicationDirectory.FullName, "download.zip");
                // Wait blocks until the download ends, and a failed download surfaces here as an
                // exception. Rename and extract are then skipped and the existing install is left
                // as it was.
                var t = Task.Run(async () => await updateService.Download(branch, targetVersion, downloadPath, downloadProgress));
                t.Wait();

                progress.Report((30, SIMULTAN.Lang.CM_UPDATER_REMOVEOLD, false));
                using (StreamWriter logWriter = new StreamWriter(Path.Combine(applicationDirectory.FullName, "todelete.txt")))
                {
                    string pluginBase = Path.Combine(applicationDirectory.FullName, "plugins");
                    int renameCounter = 0;
                    // The regex matches any path strictly inside the plugins folder, e.g.
                    // "<app>\plugins\a.dll" but not "<app>\plugins" itself, since ".+" needs at
                    // least one more character; the shared counter feeds renameProgress.
                    Updater.RenameRecursive(applicationDirectory,
                        new List<Regex>() {
                                new Regex(Regex.Escape(pluginBase + Path.DirectorySeparatorChar) + ".+"),
                        },
                        applicationDirectory, logWriter, renameProgress, ref renameCounter);
                }

                progress.Report((60, SIMULTAN.Lang.CM_UPDATER_UNZIP, false));
                Updater.ExtractZip(downloadPath, applicationDirectory, unzipProgress);

                progress.Report((100, SIMULTAN.Lang.CM_UPDATER_APP_DONE, false));
                // Runs only after a successful extract; on failure the catch leaves download.zip
                // in place.
                File.Delete(downloadPath);

                return true;
            }
            catch (Exception ex)
            {
                progress.Report((100, SIMULTAN.Lang.CM_UPDATER_APP_FAILED, false));
                // Any failure is written to file and reported as false rather than rethrown.
                ExceptionToFileWriter.Write(ex);
                return false;
            }
        }
    }
}
