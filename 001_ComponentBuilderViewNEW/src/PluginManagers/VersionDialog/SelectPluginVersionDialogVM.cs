/*
 * Lists the plugin versions the update server reports as compatible with the running application,
 * newest first, and preselects the one equal to the installed plugin version after GetVersion(3);
 * any exception leaves the dialog without a version view or selection.
 */
using ComponentBuilder.Settings;
using SIMULTAN.AutoUpdate.Client;
using SIMULTAN.Plugins;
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
    public class SelectPluginVersionDialogVM : BaseVersionDialogVM
    {
        /// <summary>
        /// One VersionVM per compatible version; VersionsView is the default view over this list.
        /// </summary>
        List<VersionVM> versions;

        /// <summary>
        /// Creates a new instance of this class
        /// </summary>       
        public SelectPluginVersionDialogVM(PluginMetaData pluginMetaData)
        {
            try
            {
                UpdateService updateService = new UpdateService(AppSettings.Instance.UpdateServiceUri);
                IEnumerable<Version> availableVersions = null;

                // Running the request on the thread pool and waiting synchronously lets the
                // constructor return a filled list without the awaited continuation needing the
                // blocked caller's thread.
                Task.Run(async () =>
                {
                    // Compatibility is queried for the plugin's UpdateName against the full
                    // entry-assembly version, not the three-part form used for preselection.
                    var versions = await updateService.GetPluginsCompatibleVersions(
                        AppSettings.Instance.UpdateServiceBranch,
                        pluginMetaData.UpdateName,
                        Assembly.GetEntryAssembly().GetName().Version);

                    availableVersions = versions;
                }).Wait();

                this.versions = availableVersions.Select(x => new VersionVM(x)).ToList();
                this.VersionsView = CollectionViewSource.GetDefaultView(this.versions);
                this.VersionsView.SortDescriptions.Add(new SortDescription(nameof(VersionVM.Version), ListSortDirection.Descending));

                var currentVersion = pluginMetaData.Version.GetVersion(3);
                // If the installed version is not among the compatible ones, SelectedVersion stays
                // null.
                this.SelectedVersion = this.versions.FirstOrDefault(x => x.Version == currentVersion);
            }
            catch (Exception) { }
        }
    }
}
