using SIMULTAN.Data.Assets;
using SIMULTAN.UI.Localize;
using SIMULTAN.Utils;
using SitePlanner.Services;

namespace ComponentBuilder.ViewNEW.ProjectExplorer.ResourceVM
{
    /// <summary>
    /// ViewModel for a resource containing a geojson site planning map
    /// </summary>
    public class GeoMapResourceVM : ResourceVM
    {
        /// <summary>
        /// Creates a new instance of GeoMapResourceVM
        /// </summary>
        /// <param name="resource">The respective resource</param>
        /// <param name="projectexplorerVM">Link to the <see cref="ProjectExplorerVM"/></param>
        /// <param name="project">Link to the current project</param>
        /// <param name="serviceProvider">The service provider for access to all UI services</param>
        public GeoMapResourceVM(ResourceEntry resource, ProjectExplorerVM projectexplorerVM, SIMULTAN.Projects.HierarchicalProject project, IServicesProvider serviceProvider)
            : base(resource, projectexplorerVM, project, serviceProvider, false)
        {
            // The base constructor is passed false so it skips the file-type icon lookup; this
            // fixed map icon is set instead.
            this.Icon = LocalizationProvider.Instance.ResourceToImageSource("sp_gmdxf_48");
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
                // The cast yields null if the entry is not a ResourceFileEntry, and null is then
                // passed on to the site planner service.
                Open(this.Resource as ResourceFileEntry, this.ServiceProvider);
                this.IsSelected = true;
            }
        }

        /// <summary>
        /// Open a resource file in the SketchConnect Map-Planner
        /// </summary>
        /// <param name="resource">The file entry that should be opened</param>
        /// <param name="serviceProvider">The service provider for access to all UI services</param>
        public static void Open(ResourceFileEntry resource, IServicesProvider serviceProvider)
        {
            // GetService is used without a null check, so a missing ISitePlannerService throws
            // here.
            var sitePlannerSerice = serviceProvider.GetService<ISitePlannerService>();
            sitePlannerSerice.OpenSitePlannerMap(resource);
        }
    }
}
