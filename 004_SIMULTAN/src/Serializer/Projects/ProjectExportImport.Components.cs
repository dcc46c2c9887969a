using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.Components;
using SIMULTAN.Serializer.Taxonomy;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace SIMULTAN.Serializer.Projects
{
    public static partial class ProjectExportImport
    {
        private const string componentsEntry = "Components.xml";
        private const string taxonomiesEntry = "Taxonomies.xml";

        /// <summary>
        /// Writes components (with their children) into a component library file, a zip file holding the components
        /// and the taxonomies they use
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
            var componentsElement = ComponentSerializer.Write(roots);
            var taxonomyKeys = ComponentSerializer.UsedTaxonomyKeys(componentsElement);
            if (file.Exists)
                file.Delete();

            var tempFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "componentexport_" + Guid.NewGuid().ToString("N")));
            try
            {
                new XDocument(componentsElement).Save(Path.Combine(tempFolder.FullName, componentsEntry));
                TaxonomySerializer.Write(new FileInfo(Path.Combine(tempFolder.FullName, taxonomiesEntry)),
                    projectData.Taxonomies.Where(x => taxonomyKeys.Contains(x.Key)));
                ZipFile.CreateFromDirectory(tempFolder.FullName, file.FullName);
            }
            finally
            {
                tempFolder.Delete(true);
            }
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
        /// new root component, they get new ids. Instances, assets and value sources are not imported. The taxonomies
        /// of the library which the project has no taxonomy with the same key for are added to the project
        /// </summary>
        /// <param name="project">The project</param>
        /// <param name="file">The library file</param>
        /// <returns>The new root component holding the imported components</returns>
        public static SimComponent ImportComponentLibrary(HierarchicalProject project, FileInfo file)
        {
            if (project == null)
                throw new ArgumentNullException(nameof(project));

            var projectData = project.AllProjectDataManagers;
            List<SimComponent> imported;
            var tempFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "componentimport_" + Guid.NewGuid().ToString("N")));
            try
            {
                ZipFile.ExtractToDirectory(file.FullName, tempFolder.FullName);
                foreach (var taxonomy in TaxonomySerializer.Read(new FileInfo(Path.Combine(tempFolder.FullName, taxonomiesEntry)), projectData.Taxonomies, false)
                    .Where(x => projectData.Taxonomies.GetTaxonomyByKey(x.Key) != x))
                    projectData.Taxonomies.Remove(taxonomy);
                imported = ComponentSerializer.Read(new FileInfo(Path.Combine(tempFolder.FullName, componentsEntry)), new SimComponentCollection(projectData), false);
            }
            finally
            {
                tempFolder.Delete(true);
            }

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
