using SIMULTAN.Data.Assets;
using SIMULTAN.UI.Localize;
using SIMULTAN.Utils;
using SitePlanner.Services;
using SitePlanner.ValueMapping;
using System.Windows;

namespace ComponentBuilder.ViewNEW.ProjectExplorer.ResourceVM
{
    /// <summary>
    /// ViewModel for resources containing SketchConnect site planner project files (.spdxf)
    /// </summary>
    public class SitePlannerResourceVM : ResourceVM
    {
        /// <summary>
        /// Creates a new instance of <see cref="SitePlannerResourceVM"/>
        /// </summary>
        /// <param name="resource">The respective resource</param>
        /// <param name="projectexplorerVM">Link to the <see cref="ProjectExplorerVM"/></param>
        /// <param name="project">Link to the current project</param>
        /// <param name="serviceProvider">The service provider for access to all UI services</param>
        public SitePlannerResourceVM(ResourceEntry resource, ProjectExplorerVM projectexplorerVM, SIMULTAN.Projects.HierarchicalProject project, IServicesProvider serviceProvider)
            : base(resource, projectexplorerVM, project, serviceProvider, false)
        {
            // The base constructor is passed false so it skips the file-type icon lookup; this
            // fixed site plan icon is set instead.
            this.Icon = LocalizationProvider.Instance.ResourceToImageSource("sp_spdxf_48");
        }

        /// <inheritdoc />
        protected override bool OnOpenCommand_CanExecute()
        {
            return Resource.Exists;
        }

        /// <inheritdoc />
        protected override void OnOpenCommand()
        {
            if (this.OnOpenCommand_CanExecute())
            {
                // The cast yields null if the entry is not a ResourceFileEntry.
                Open(this.Resource as ResourceFileEntry, this.ServiceProvider, this.ProjectExplorerVM.MainWindowVM.ValueMappingToolVM);
                this.IsSelected = true;
            }
        }

        /// <summary>
        /// Open a resource file in the SketchConnect Site-Planner
        /// </summary>
        /// <param name="resource">The file entry that should be opened</param>
        /// <param name="serviceProvider">The service provider for access to all UI services</param>
        /// <param name="valueMappingTool">The active instance of the <see cref="ValueMappingToolVM"/></param>
        public static void Open(ResourceFileEntry resource, IServicesProvider serviceProvider, ValueMappingToolVM valueMappingTool)
        {
            // GetService is used without a null check, so a missing ISitePlannerService throws
            // here.
            var sitePlannerSerice = serviceProvider.GetService<ISitePlannerService>();
            // The value mapping tool is passed on together with the file.
            sitePlannerSerice.OpenSitePlannerProject(resource, valueMappingTool);
        }
    }
}
