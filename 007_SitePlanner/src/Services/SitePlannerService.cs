/*
 * Opens, focuses and closes editor widgets for site planner project files and geo map files, and
 * selects buildings in an opened project. Whether a file counts as open is asked of the project's
 * SitePlannerManager, while the widget itself is stored in the editor widget service under a key
 * made of a prefix ("SP_" for projects, "GM_" for maps) and the file key. Opening an unopened file
 * loads its data through the manager, marks it open there, creates the view model and registers it
 * as a widget. Opening an already open file only focuses the existing widget. Open, close and find
 * calls must all build the same key for a file.
 */
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.SitePlanner;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System.IO;
using System.Linq;
using SIMULTAN.UI;
using System.Windows;
using SitePlanner.GeoReferenceMap;
using SIMULTAN.Projects;
using SIMULTAN.Exchange;
using System.Runtime;
using SIMULTAN.UI.Services.GenericWPFService.ValueFieldFilters;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.ValueMappings;
using SitePlanner.ValueMapping;

namespace SitePlanner.Services
{
    public class SitePlannerService : ISitePlannerService
    {
        private IServicesProvider serviceProvider;
        private ProjectData projectData;

        public SitePlannerService(IServicesProvider servicesProvider, ProjectData projectData)
        {
            this.projectData = projectData;
            this.serviceProvider = servicesProvider;
        }

        public bool IsOpen(ResourceFileEntry file)
        {
            var sitePlannerManager = this.projectData.SitePlannerManager;
            return sitePlannerManager.IsFileOpen(file);
        }
        
        /// <summary>
        /// Returns null for a null file. Otherwise the manager decides the path: an unopened file
        /// gets a new SitePlannerVM, and an open one has its existing widget focused and returned.
        /// The cast returns null if the widget under that key is not a SitePlannerVM.
        /// </summary>
        public SitePlannerVM OpenSitePlannerProject(ResourceFileEntry file, ValueMappingToolVM valueMappingTool)
        {       
            if (file == null)
            { return null; }
            var fileInfo = new FileInfo(file.CurrentFullPath);
            var widgetService = serviceProvider.GetService<IEditorWidgetService>();
            if (!this.projectData.SitePlannerManager.IsSitePlannerFileOpen(fileInfo))
            {
                var sitePlannerProject = this.projectData.SitePlannerManager.GetSitePlannerProjectByFile(fileInfo);
                this.projectData.SitePlannerManager.OpenSitePlannerProject(sitePlannerProject);
                SitePlannerVM toolVM = new SitePlannerVM(serviceProvider, sitePlannerProject, this.projectData, valueMappingTool);

                // The key joins the prefix and the file key, e.g. key 12 gives "SP_12".
                // CloseSitePlannerProject and SelectBuilding look the widget up with this same
                // string.
                widgetService.Open("SP_" + file.Key.ToString(), toolVM);
                return toolVM;
            }
            else
            {
                var toolVMBase = widgetService.Find("SP_" + file.Key.ToString());
                toolVMBase.IsFocused = true;
                return toolVMBase as SitePlannerVM;
            }

        }

        /// <summary>
        /// Follows the same open-or-focus pattern as OpenSitePlannerProject, using the manager's
        /// map checks, a GeoReferenceMapVM and the "GM_" key prefix.
        /// </summary>
        public GeoReferenceMapVM OpenSitePlannerMap(ResourceFileEntry file )
        {
            var fileInfo = new FileInfo(file.CurrentFullPath);
            var widgetService = serviceProvider.GetService<IEditorWidgetService>();
            if (!this.projectData.SitePlannerManager.IsMapFileOpen(fileInfo))
            {
                var sitePlannerProject = this.projectData.SitePlannerManager.GetGeoMapByFile(fileInfo);
                this.projectData.SitePlannerManager.OpenSitePlannerMap(sitePlannerProject);
                GeoReferenceMapVM toolVM = new GeoReferenceMapVM(serviceProvider, sitePlannerProject, this.projectData.SitePlannerManager);
                widgetService.Open("GM_" + file.Key.ToString(), toolVM);
                return toolVM; 
            }
            else
            {
                var toolVMBase = widgetService.Find("GM_" + file.Key.ToString());
                toolVMBase.IsFocused = true;
                return toolVMBase as GeoReferenceMapVM;
            }
        }

        /// <summary>
        /// Acts only when the manager reports the file as open. It closes by setting IsClosed on
        /// the widget found under the "SP_" key and does not call the manager itself. If no widget
        /// is registered under that key, nothing happens.
        /// </summary>
        public void CloseSitePlannerProject(ResourceFileEntry file)
        {
            if (file == null)
            { return; }
            var fileInfo = new FileInfo(file.CurrentFullPath);
            var widgetService = serviceProvider.GetService<IEditorWidgetService>();
            if (this.projectData.SitePlannerManager.IsSitePlannerFileOpen(fileInfo))
            {
                var toolVMBase = widgetService.Find("SP_" + file.Key.ToString());
                if (toolVMBase != null) { toolVMBase.IsClosed = true; }
                
                return;
            }
        }

        /// <summary>
        /// Map counterpart of CloseSitePlannerProject: it checks IsMapFileOpen and closes the
        /// widget stored under the "GM_" key.
        /// </summary>
        public void CloseSitePlannerMap(ResourceFileEntry file)
        {
            if (file == null)
            { return; }
            var fileInfo = new FileInfo(file.CurrentFullPath);
            var widgetService = serviceProvider.GetService<IEditorWidgetService>();
            if (this.projectData.SitePlannerManager.IsMapFileOpen(fileInfo))
            {
                var toolVMBase = widgetService.Find("GM_" + file.Key.ToString());
                if (toolVMBase != null) { toolVMBase.IsClosed = true; }
                
                return;
            }
        }

        /// <summary>
        /// First looks for a widget keyed by "SP_" plus resourceID. If none exists, it resolves the
        /// resource through the asset manager of the current project and opens it. It returns early
        /// when the resource is not a ResourceFileEntry.
        /// </summary>
        public void SelectBuilding(int resourceID, ulong buildingID, ValueMappingToolVM valueMappingTool)
        {
            var widgetService = serviceProvider.GetService<IEditorWidgetService>(); 
            var sitePlannerEditor = widgetService.Find("SP_" + resourceID.ToString());

            SitePlannerVM openVm = null;

            if (sitePlannerEditor == null)
            {
                var fileService = this.serviceProvider.GetService<IAssetManagerService>();
                var file = fileService.GetAssetManager(fileService.CurrentProjectGuid).GetResource(resourceID) as ResourceFileEntry;
                if (file == null)
                {
                    return;
                }
                openVm = this.OpenSitePlannerProject(file, valueMappingTool);
                // Re-reads the widget under the key just registered by OpenSitePlannerProject, so
                // that the focus step below has the widget object.
                sitePlannerEditor = widgetService.Find("SP_" + file.Key.ToString());
            }
            else
            {
                openVm = sitePlannerEditor as SitePlannerVM;
            }

            // Buildings are matched by ID. When no building matches, nothing is selected and the
            // focus is left unchanged.
            var building = openVm.SitePlannerProject.Buildings.FirstOrDefault(x => x.ID == buildingID);

            if (building != null)
            {
                openVm.ViewportVM.SelectedBuilding = building;
                sitePlannerEditor.IsFocused = true;
            }
        }
    }
}
