using SIMULTAN.Data.Assets;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SIMULTAN.Projects.ManagedFiles
{
    /// <summary>
    /// The data files of a project in its unpack folder: one file per data area, and the geometry files
    /// </summary>
    public class ManagedFileCollection
    {
        #region Names

        /// <summary>
        /// Name of the file with the project's id and version
        /// </summary>
        internal const string MetaDataFileName = "MetaData.simmeta";
        /// <summary>
        /// Name of the file with the users
        /// </summary>
        internal const string UsersFileName = "Users.simuser";
        /// <summary>
        /// Name of the file with the taxonomies
        /// </summary>
        internal const string TaxonomiesFileName = "Taxonomies.simtax";
        /// <summary>
        /// Name of the file with the value fields
        /// </summary>
        internal const string ValueFieldsFileName = "ValueFields.simmvw";
        /// <summary>
        /// Name of the file with the resources
        /// </summary>
        internal const string AssetsFileName = "Assets.simasset";
        /// <summary>
        /// Name of the file with the components
        /// </summary>
        internal const string ComponentsFileName = "Components.simcomp";
        /// <summary>
        /// Name of the file with the user-defined component lists
        /// </summary>
        internal const string UserComponentListsFileName = "UserComponentLists.simuclist";
        /// <summary>
        /// Name of the file with the networks
        /// </summary>
        internal const string NetworksFileName = "Networks.simnet";
        /// <summary>
        /// Name of the file with the geometry relations
        /// </summary>
        internal const string GeometryRelationsFileName = "GeometryRelations.simgeorel";
        /// <summary>
        /// Name of the file with the value mappings
        /// </summary>
        internal const string ValueMappingsFileName = "ValueMappings.simvalmap";
        /// <summary>
        /// Name of the file with the data mapping tools
        /// </summary>
        internal const string DataMappingsFileName = "DataMappings.simexcel";

        #endregion

        #region Properties

        /// <summary>
        /// The project these files belong to
        /// </summary>
        public HierarchicalProject Project { get; }

        /// <summary>
        /// The file with the users. It is read when the project is loaded
        /// </summary>
        internal ManagedUserFile UsersFile { get; }

        /// <summary>
        /// The data files in the order they are read when the project is opened
        /// </summary>
        internal IReadOnlyList<ManagedDataFile> DataFiles { get; }

        /// <summary>
        /// The geometry files (.simgeo resources) of the project
        /// </summary>
        public IEnumerable<ManagedGeometryFile> GeometryEntries
        {
            get
            {
                var geometryResources = this.Project.AllProjectDataManagers.AssetManager.Resources
                    .SelectMany(x => Flatten(x))
                    .OfType<ResourceFileEntry>()
                    .Where(x => string.Equals(x.Extension, ".simgeo", StringComparison.OrdinalIgnoreCase))
                    .ToList();

                foreach (var removed in geometryEntries.Keys.Where(x => !geometryResources.Contains(x)).ToList())
                    geometryEntries.Remove(removed);

                foreach (var resource in geometryResources)
                {
                    if (!geometryEntries.TryGetValue(resource, out var entry) || entry.File.FullName != resource.CurrentFullPath)
                        geometryEntries[resource] = new ManagedGeometryFile(this, resource);
                }

                return geometryResources.Select(x => geometryEntries[x]).ToList();
            }
        }
        private Dictionary<ResourceFileEntry, ManagedGeometryFile> geometryEntries = new Dictionary<ResourceFileEntry, ManagedGeometryFile>();

        #endregion

        /// <summary>
        /// Initializes a new instance of the ManagedFileCollection class
        /// </summary>
        /// <param name="project">The project these files belong to</param>
        internal ManagedFileCollection(HierarchicalProject project)
        {
            this.Project = project;

            var folder = project.ProjectUnpackFolder.FullName;
            this.UsersFile = new ManagedUserFile(this, new FileInfo(Path.Combine(folder, UsersFileName)));
            this.DataFiles = new List<ManagedDataFile>
            {
                new ManagedTaxonomyFile(this, new FileInfo(Path.Combine(folder, TaxonomiesFileName))),
                new ManagedMultiValueFile(this, new FileInfo(Path.Combine(folder, ValueFieldsFileName))),
                new ManagedAssetFile(this, new FileInfo(Path.Combine(folder, AssetsFileName))),
                new ManagedNetworkFile(this, new FileInfo(Path.Combine(folder, NetworksFileName))),
                new ManagedComponentFile(this, new FileInfo(Path.Combine(folder, ComponentsFileName))),
                new ManagedUserComponentListFile(this, new FileInfo(Path.Combine(folder, UserComponentListsFileName))),
                new ManagedGeometryRelationsFile(this, new FileInfo(Path.Combine(folder, GeometryRelationsFileName))),
                new ManagedValueMappingFile(this, new FileInfo(Path.Combine(folder, ValueMappingsFileName))),
                new ManagedDataMappingFile(this, new FileInfo(Path.Combine(folder, DataMappingsFileName))),
            };
        }

        private static IEnumerable<ResourceEntry> Flatten(ResourceEntry resource)
        {
            yield return resource;
            if (resource is ResourceDirectoryEntry directory)
            {
                foreach (var child in directory.Children.SelectMany(x => Flatten(x)))
                    yield return child;
            }
        }
    }
}
