/*
 * Backs the export ribbon with four commands that write either the whole open project or one
 * chosen network to JSON or XMI. All four are enabled only while the main window reports an open
 * project, and their enabled state is re-queried whenever the main window raises ProjectChanged.
 * Each export asks the save-file service for a target path, suggesting the current project's file
 * name without extension, and writes nothing if that returns null. The network variants first ask
 * the network selection service for a network.
 */
using SIMULTAN;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Serializer.JSON;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace ComponentBuilder.ViewNEW.JSONExportRibbon
{
    /// <summary>
    /// View model for the JSONExportRibbon
    /// </summary>
    public class JSONExportRibbonVM : ServiceProviderVM
    {
        private MainWindowContent.MainWindowVM mainWindowVM;

        /// <summary>
        /// Gets true if a project is open
        /// </summary>
        public bool HasProject
        {
            get
            {
                return mainWindowVM.IsProjectOpen;
            }
        }


        /// <summary>
        /// Command to export the whole project to JSON
        /// </summary>
        public LCommand ExportJSONCommand { get; }
        /// <summary>
        /// Command to export selected networks to JSON
        /// </summary>
        public LCommand ExportJSONSelectedNetworksCommand { get; }
        /// <summary>
        /// Command to export the whole project to XMI
        /// </summary>
        public LCommand ExportXMICommand { get; }
        /// <summary>
        /// Command to export selected networks to XMI
        /// </summary>
        public LCommand ExportXMISelectedNetworksCommand { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="mainWindowVM">The MainWindowViewModel</param>
        /// <param name="serviceProvider">The service provider</param>
        public JSONExportRibbonVM(MainWindowContent.MainWindowVM mainWindowVM, IServicesProvider serviceProvider)
            : base(serviceProvider)
        {
            this.mainWindowVM = mainWindowVM;
            this.mainWindowVM.ProjectChanged += MainWindowVM_ProjectChanged;

            // Each can-execute check reads HasProject when it is queried, so the enabled state
            // only updates when RaiseExecuteChanged is called from the handler below.
            this.ExportJSONCommand = new LCommand((x) => OnExportJSONWholeProject(), (x) => this.HasProject);
            this.ExportJSONSelectedNetworksCommand = new LCommand((x) => OnExportJSONSelectNetworksCommand(), (x) => this.HasProject);

            this.ExportXMICommand = new LCommand((x) => OnExportXMIWholeProject(), (x) => this.HasProject);
            this.ExportXMISelectedNetworksCommand = new LCommand((x) => OnExportXMISelectNetworksCommand(), (x) => this.HasProject);
        }

        /// <summary>
        /// Without these calls, buttons bound to the commands would keep the enabled state they had
        /// before the project was opened or closed.
        /// </summary>
        private void MainWindowVM_ProjectChanged(object sender, EventArgs e)
        {
            ExportJSONCommand.RaiseExecuteChanged();
            ExportJSONSelectedNetworksCommand.RaiseExecuteChanged();
            ExportXMICommand.RaiseExecuteChanged();
            ExportXMISelectedNetworksCommand.RaiseExecuteChanged();
        }

        private void OnExportJSONSelectNetworksCommand()
        {
            // Two predicate filters are passed, one for networks without a parent and one for
            // SimNetwork instances, and the main window is given as the owner window.
            var selectedNetwork =
            ServiceProvider
                .GetService<ISimNetworkSelectionService>()
                .SelectNetwork(
                    new[] { new SIMULTAN.UI.Filters.PredicateFilter<INetwork>(x => !x.HasParent), new SIMULTAN.UI.Filters.PredicateFilter<INetwork>(x => x is SimNetwork) },
                    null,
                    mainWindowVM.Window);
            // A null selection ends the command before any save dialog opens.
            if (selectedNetwork == null) return;

            // The cast repeats the SimNetwork check; a selected INetwork of another type is
            // silently ignored.
            var network = selectedNetwork as SimNetwork;
            if (network != null)
            {
                // The filter string joins the JSON filter and the all-files filter with a pipe,
                // the format file dialogs expect.
                var file = ServiceProvider.GetService<ISaveFileService>()
                        .SaveFile(Lang.CM_EXPORTJSON_DIAG_TITLE, Lang.SIM_FILTER_JSONFILE + "|" + Lang.SIM_FILTER_ALL_FILES, Path.GetFileNameWithoutExtension(this.mainWindowVM.CurrentProjectFile.File.Name));
                if (file != null)
                    JSONExporter.ExportNetworks(this.mainWindowVM.ProjectData, new List<SimNetwork>() { network }, file);
            }
        }

        private void OnExportJSONWholeProject()
        {
            var file = ServiceProvider.GetService<ISaveFileService>()
                .SaveFile(Lang.CM_EXPORTJSON_DIAG_TITLE, Lang.SIM_FILTER_JSONFILE + "|" + Lang.SIM_FILTER_ALL_FILES, Path.GetFileNameWithoutExtension(this.mainWindowVM.CurrentProjectFile.File.Name));
            // A null path means no file was chosen, so nothing is written.
            if (file != null)
                JSONExporter.Export(this.mainWindowVM.ProjectData, file);
        }

        private void OnExportXMISelectNetworksCommand()
        {
            INetwork selectedNetwork =
            ServiceProvider
                .GetService<ISimNetworkSelectionService>()
                .SelectNetwork(
                    new[]{ new SIMULTAN.UI.Filters.PredicateFilter<INetwork>(x => !x.HasParent), new SIMULTAN.UI.Filters.PredicateFilter<INetwork>(x => x is SimNetwork) },
                    null,
                    mainWindowVM.Window);
            if (selectedNetwork == null)
                return;

            var selectedSimNetwork = selectedNetwork as SimNetwork;
            if (selectedSimNetwork != null)
            {
                // Uses the same dialog title as the JSON export, but offers the XMI filter first.
                var file = ServiceProvider.GetService<ISaveFileService>()
                        .SaveFile(Lang.CM_EXPORTJSON_DIAG_TITLE, Lang.SIM_FILTER_XMIFILE + "|" + Lang.SIM_FILTER_ALL_FILES, Path.GetFileNameWithoutExtension(this.mainWindowVM.CurrentProjectFile.File.Name));
                if (file != null)
                    SIMULTAN.Serializer.XMI.XMIExporter.Export(this.mainWindowVM.ProjectData, new List<SimNetwork>() { selectedSimNetwork }, file);
            }
        }

        private void OnExportXMIWholeProject()
        {
            // Unlike the network variant, the whole project is exported without a network list.
            var file = ServiceProvider.GetService<ISaveFileService>()
                    .SaveFile(Lang.CM_EXPORTJSON_DIAG_TITLE, Lang.SIM_FILTER_XMIFILE + "|" + Lang.SIM_FILTER_ALL_FILES, Path.GetFileNameWithoutExtension(this.mainWindowVM.CurrentProjectFile.File.Name));
            if (file != null)
                SIMULTAN.Serializer.XMI.XMIExporter.Export(this.mainWindowVM.ProjectData, file);
        }
    }
}
