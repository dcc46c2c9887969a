using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.Components;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SIMULTAN.Serializer.Projects
{
    public static partial class ProjectExportImport
    {
        /// <summary>
        /// Writes components (with their children) into a component library file
        /// </summary>
        /// <param name="file">The library file, an existing file is overwritten</param>
        /// <param name="projectData">The project data the components belong to</param>
        /// <param name="components">The components to export. Components that are children of other exported components
        /// are written with their parent only</param>
        /// <exception cref="ArgumentException">Thrown when a component is not part of the project</exception>
        public static void ExportComponentLibrary(FileInfo file, ProjectData projectData, IEnumerable<SimComponent> components)
        {
            if (projectData == null)
                throw new ArgumentNullException(nameof(projectData));
            if (components == null)
                throw new ArgumentNullException(nameof(components));

            var componentList = components.ToList();
            if (componentList.Any(x => x.Factory == null || x.Factory.ProjectData != projectData))
                throw new ArgumentException("All components have to be part of the project", nameof(components));

            var roots = componentList.Where(x => !HasAncestorIn(x, componentList)).ToList();
            ComponentSerializer.Write(file, roots);
        }

        private static bool HasAncestorIn(SimComponent component, List<SimComponent> components)
        {
            for (var parent = component.Parent; parent != null; parent = parent.Parent)
            {
                if (components.Contains(parent))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the components of a component library file to a project. The components are put as children into one
        /// new root component, they get new ids. Instances, assets and value sources are not imported
        /// </summary>
        /// <param name="project">The project</param>
        /// <param name="file">The library file</param>
        /// <returns>The new root component holding the imported components</returns>
        public static SimComponent ImportComponentLibrary(HierarchicalProject project, FileInfo file)
        {
            if (project == null)
                throw new ArgumentNullException(nameof(project));

            var projectData = project.AllProjectDataManagers;
            var imported = ComponentSerializer.Read(file, new SimComponentCollection(projectData), false);

            var owner = projectData.UsersManager.CurrentUser?.Role ?? Data.Users.SimUserRole.Administrator;
            var root = new SimComponent(owner) { Name = file.Name };
            var slotBase = SimDefaultSlotKeys.GetDefaultSlot(projectData.Taxonomies, SimDefaultSlotKeys.Undefined);
            root.Slots.Add(new SimTaxonomyEntryReference(slotBase));

            foreach (var component in imported)
            {
                component.Factory.Remove(component);
                var slot = component.Slots.Count > 0 ?
                    root.Components.FindAvailableSlot(component.Slots[0].Target, "{0}") :
                    root.Components.FindAvailableSlot(slotBase, "{0}");
                root.Components.Add(new SimChildComponentEntry(slot, component));
            }

            projectData.Components.Add(root);
            return root;
        }
    }
}
