/*
 * Lets the user pick a project file and loads it as a possible child of a hierarchical project,
 * after checking that it may be one. TryChooseChildProjectFile shows the open-file dialog and
 * passes any chosen file to CanAddChildProject. That method throws if the file is missing or lies
 * in the parent's unpack folder. It then loads the archive using the parent's synchronization
 * context and timer factory, and returns null when the loaded project is unusable or is already a
 * child.
 */
using SIMULTAN.Data.Assets;
using static SIMULTAN.Lang;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.Projects;
using SIMULTAN.Utils.Files;
using System;
using System.Linq;
using SIMULTAN.Utils;
using System.IO;

namespace ComponentBuilder.ViewNEW.ProjectExplorer
{
    public static class InteractionsWithProjects
    {
        public static HierarchicalProject TryChooseChildProjectFile(IServicesProvider services,
            HierarchicalProject parentProject)
        {
            // A missing open-file service and a cancelled dialog both leave chosenFile null, so
            // the method returns null without loading anything.
            var chosenFile = services.GetService<SIMULTAN.UI.Services.IOpenFileService>()?.OpenFile(
                CM_ADD_CHILD_PROJECT_DIALOG_TITLE,
                SIM_FILTER_SIMULTANPROJECT);

            HierarchicalProject child_project = null;

            if (chosenFile != null)
            {
                child_project = CanAddChildProject(parentProject, chosenFile);
            }

            return child_project;
        }

        /// <summary>
        /// Checks, if a project can be added as a child. Throws exceptions, if an operation is not possible.
        /// </summary>
        /// <param name="project">The new parent project</param>
        /// <param name="childProjectFile">The new child project (as a file)</param>
        private static HierarchicalProject CanAddChildProject(HierarchicalProject project, FileInfo childProjectFile)
        {
            if (childProjectFile == null)
                throw new ArgumentNullException(nameof(childProjectFile));
            if (!childProjectFile.Exists)
                throw new ArgumentException("The child project file does not exist!");
            // Rejects a child file that sits in the parent's unpack folder or in any folder
            // beneath it; the folder names are compared case-insensitively.
            if (FileSystemNavigation.IsSubdirectoryOf(project.ProjectUnpackFolder.FullName, childProjectFile.DirectoryName, true)
                || string.Equals(project.ProjectUnpackFolder.FullName, childProjectFile.DirectoryName, StringComparison.InvariantCultureIgnoreCase))
                throw new ArgumentException("The child project cannot be contained in the working directory of its parent!");

            var extended_data = new ExtendedProjectData(project.AllProjectDataManagers.SynchronizationContext,
                project.AllProjectDataManagers.DispatcherTimerFactory);
            var child_project = ZipProjectIO.Load(childProjectFile, extended_data);

            if (child_project == null)
                return null;

            // A loaded project without a GlobalID is turned away with null, not with an exception.
            if (child_project.GlobalID == Guid.Empty)
                return null;

            // A child that already exists with the same GlobalID yields null rather than an
            // exception, so choosing it a second time adds nothing.
            if (project.Children.Any(x => x.GlobalID == child_project.GlobalID))
                return null;

            if (child_project.GlobalID == project.GlobalID)
                throw new ArgumentException("Cannot add self as a child project!");
            return child_project;
        }
    }
}
