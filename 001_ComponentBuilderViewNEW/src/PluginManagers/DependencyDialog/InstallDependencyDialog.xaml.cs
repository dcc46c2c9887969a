/*
 * Builds a confirmation dialog showing which plugins will be newly installed and which will be
 * updated, with versions shortened to major.minor.build strings. The caller creates
 * PluginInstallVM and PluginUpdateVM items, wraps them in an InstallDependencyDialogVM and passes
 * that to the dialog, which uses it as its data context.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SIMULTAN.UI.Controls.Windows;

namespace ComponentBuilder.ViewNEW.PluginManagers.DependencyDialog
{
    /// <summary>
    /// Interaction logic for InstallDependencyDialog.xaml
    /// </summary>
    public partial class InstallDependencyDialog : DTOkCancelDialog
    {
        /// <summary>
        /// Casts the data context on each read, so it throws if the context is later replaced by
        /// another type.
        /// </summary>
        public InstallDependencyDialogVM VM => (InstallDependencyDialogVM)DataContext;

        public InstallDependencyDialog(InstallDependencyDialogVM vm)
        {
            DataContext = vm;
            InitializeComponent();
        }
    }

    public class InstallDependencyDialogVM
    {
        public ObservableCollection<PluginInstallVM> InstallPlugins { get; }
        public ObservableCollection<PluginUpdateVM> UpdatePlugins { get; }

        public InstallDependencyDialogVM(IEnumerable<PluginInstallVM> installPlugins, IEnumerable<PluginUpdateVM> updatePlugins)
        {
            // Both input sequences are copied into new collections, and a null sequence throws.
            InstallPlugins = new ObservableCollection<PluginInstallVM>(installPlugins);
            UpdatePlugins = new ObservableCollection<PluginUpdateVM>(updatePlugins);
        }
    }

    public class PluginInstallVM
    {
        public string PluginName { get; }
        public string Version { get; }

        public PluginInstallVM(string pluginName, System.Version version)
        {
            PluginName = pluginName;
            Version = version.ToString(3);
        }
    }

    public class PluginUpdateVM
    {
        public string PluginName { get; }
        public string CurrentVersion { get; }
        public string UpdateVersion { get; }

        public PluginUpdateVM(string pluginName, Version currentVersion, Version updateVersion)
        {
            PluginName = pluginName;
            // Both versions need at least three components, otherwise ToString(3) throws.
            CurrentVersion = currentVersion.ToString(3);
            UpdateVersion = updateVersion.ToString(3);
        }
    }
}
