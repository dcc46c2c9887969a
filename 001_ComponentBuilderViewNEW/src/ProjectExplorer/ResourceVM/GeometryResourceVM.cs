using ComponentBuilder.ViewNEW.Components;
using SIMULTAN.Data.Assets;
using SIMULTAN.Projects.ManagedFiles;
using SIMULTAN.UI.Localize;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.ProjectExplorer.ResourceVM
{
    /// <summary>
    /// ViewModel for resources with geometry files
    /// </summary>
    public class GeometryResourceVM : ResourceVM
    {
        private ManagedGeometryFile managedFile;
        private ComponentListVM componentList;

        /// <summary>
        /// Link to the geometry file of this resource
        /// </summary>
        public ManagedGeometryFile ManagedFile { get => managedFile; }

        /// <summary>
        /// Command: Export the geometry with relations to another project
        /// </summary>
        public ICommand ExportGeometryWithRelationsCommand => this.ProjectExplorerVM.ExportGeometryWithRelationsCommand;

        /// <summary>
        /// Creates a new instance of <see cref="GeometryResourceVM"/>
        /// </summary>
        /// <param name="resource">The respective resource</param>
        /// <param name="projectexplorerVM">Link to the <see cref="ProjectExplorerVM"/></param>
        /// <param name="project">Link to the current project</param>
        /// <param name="componentList">Link to the <see cref="ComponentListVM"/></param>
        /// <param name="serviceProvider">The service provider for access to all UI services</param>
        /// <exception cref="Exception">Thrown if no managed file could be found for the resource</exception>
        public GeometryResourceVM(ResourceEntry resource, ProjectExplorerVM projectexplorerVM, SIMULTAN.Projects.HierarchicalProject project, ComponentListVM componentList, IServicesProvider serviceProvider)
            : base(resource, projectexplorerVM, project, serviceProvider, true)
        {
            this.componentList = componentList;

            // Matches the managed geometry file by exact full-path string comparison, so a path
            // that differs only in case or separators is not found.
            this.managedFile = project.ManagedFiles.GeometryEntries.FirstOrDefault(
                x => x.File.FullName == resource.CurrentFullPath);

            // A resource without a matching managed file cannot be shown as geometry, so
            // construction fails outright.
            if (this.managedFile == null)
                throw new Exception("Unable to find managed file for Geometry Asset");
        }

        /// <inheritdoc />
        protected override void OnOpenCommand()
        {
            if (OnOpenCommand_CanExecute())
            {
                this.Open();
            }
        }

        /// <inheritdoc />
        protected override bool OnOpenCommand_CanExecute()
        {
            return Resource.Exists;
        }

        /// <summary>
        /// Open the resource file in the 3D Geometry Viewer
        /// </summary>
        /// <param name="geomId">Which geometry model inside the resource file should be shown (optional)</param>
        public void Open(ulong geomId = ulong.MaxValue)
        {
            if (this.Resource.Exists)
            {
                IGeometryViewerInstance instance = null;

                var viewerService = this.ServiceProvider.GetService<IGeometryViewerService>();

                // Error updates in the component list are switched off only while a viewer is
                // being newly opened, not when an open viewer is brought forward.
                if (!viewerService.IsOpen(this.Resource as ResourceFileEntry))
                {
                    componentList.UpdateErrors = false;
                }

                instance = viewerService.Open(this.Resource as ResourceFileEntry, OpenMode.Default, this.Project.AllProjectDataManagers);

                // Switched back on unconditionally, so an earlier false state from elsewhere is
                // also reset here.
                componentList.UpdateErrors = true;

                // ulong.MaxValue is the default meaning no particular geometry, so nothing gets
                // selected.
                if (geomId != ulong.MaxValue && instance != null)
                {
                    // Selection is keyed by the pair of resource key and geometry id.
                    instance.Select(new List<(int, ulong)>() { (this.Resource.Key, geomId) });
                }
            }
            else
            {
                // Open can be called directly from outside, so a missing file is reported as an
                // exception rather than ignored.
                throw new FileNotFoundException(SIMULTAN.Lang.CM_EXC_RESOURCE_NOT_FOUND, this.Resource.CurrentFullPath);
            }
        }
    }
}
