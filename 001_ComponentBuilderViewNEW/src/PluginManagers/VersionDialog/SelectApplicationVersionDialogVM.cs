/*
 * Loads the application versions published on the configured update branch, shows them newest
 * first, and preselects the entry equal to the running application's version after GetVersion(3);
 * any exception leaves the dialog without a version view or selection.
 */
using ComponentBuilder.Settings;
using SIMULTAN.AutoUpdate.Client;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.PluginManagers.VersionDialog
{
    /// <summary>
    /// VM for version selection
    /// </summary>
    public class SelectApplicationVersionDialogVM : BaseVersionDialogVM
    {
        /// <summary>
        /// Backing list for VersionsView, with one VersionVM per version the server returned.
        /// </summary>
        List<VersionVM> versions;

        /// <summary>
        /// Creates a new instance of this class
        /// </summary>
        public SelectApplicationVersionDialogVM()
        {
            try
            {
                UpdateService updateService = new UpdateService(AppSettings.Instance.UpdateServiceUri);
                IEnumerable<Version> availableVersions = null;

                // The await runs on the thread pool and Wait blocks the constructor until it
                // finishes, so the continuation never needs the blocked calling thread.
                Task.Run(async () =>
                {
                    var versions = await updateService.GetVersions(AppSettings.Instance.UpdateServiceBranch);
                    availableVersions = versions;
                }).Wait();

                this.versions = availableVersions.Select(x => new VersionVM(x)).ToList();
                this.VersionsView = CollectionViewSource.GetDefaultView(this.versions);
                this.VersionsView.SortDescriptions.Add(new SortDescription(nameof(VersionVM.Version), ListSortDirection.Descending));

                var currentVersion = Assembly.GetEntryAssembly().GetName().Version.GetVersion(3);
                // FirstOrDefault yields null when the running version is not on the server,
                // leaving nothing selected.
                this.SelectedVersion = this.versions.FirstOrDefault(x => x.Version == currentVersion);
            }
            catch (Exception) {}            
        }
    }
}
