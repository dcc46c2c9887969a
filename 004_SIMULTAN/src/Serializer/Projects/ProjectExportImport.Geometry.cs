using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.SimGeo;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace SIMULTAN.Serializer.Projects
{
    public static partial class ProjectExportImport
    {
        private const string geometryRelationsEntry = "GeometryRelations.xml";
        private const string geometryFileExtension = ".simgeo";

        /// <summary>
        /// Writes geometry files together with the relations between them into a zip file: the geometry files as they are
        /// (named "&lt;resource key&gt;.simgeo") and the relations whose source and target both lie in exported files
        /// </summary>
        /// <param name="file">The zip file (overwritten)</param>
        /// <param name="projectData">The project data containing the relations</param>
        /// <param name="resources">The geometry files</param>
        public static void ExportGeometryWithRelations(FileInfo file, ProjectData projectData, IEnumerable<ResourceFileEntry> resources)
        {
            var list = resources.ToList();
            var keys = new HashSet<int>(list.Select(x => x.Key));
            if (file.Exists)
                file.Delete();

            var tempFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "geoexport_" + Guid.NewGuid().ToString("N")));
            try
            {
                foreach (var resource in list)
                    File.Copy(resource.CurrentFullPath, Path.Combine(tempFolder.FullName,
                        resource.Key.ToString(CultureInfo.InvariantCulture) + geometryFileExtension));

                var relations = projectData.GeometryRelations.Where(r => keys.Contains(r.Source.FileId) && keys.Contains(r.Target.FileId));
                SimGeometryRelationSerializer.ToXml(relations, null).Save(Path.Combine(tempFolder.FullName, geometryRelationsEntry));

                ZipFile.CreateFromDirectory(tempFolder.FullName, file.FullName);
            }
            finally
            {
                tempFolder.Delete(true);
            }
        }

        /// <summary>
        /// Imports geometry files and their relations written by <see cref="ExportGeometryWithRelations"/>. The files are copied
        /// into the target folder of the project (new resource keys), links between the files and the relations are moved to
        /// the new keys. Links to files which are not part of the export are dropped and reported
        /// </summary>
        /// <param name="project">The project</param>
        /// <param name="file">The zip file</param>
        /// <param name="targetFolder">The folder of the project the files are copied into</param>
        /// <param name="nameCollisionFormat">Format for new names when a file exists already ({0} name, {1} number)</param>
        /// <returns>The problems found while importing</returns>
        public static List<SimGeoIOError> ImportGeometryWithRelations(HierarchicalProject project, FileInfo file, DirectoryInfo targetFolder, string nameCollisionFormat)
        {
            var errors = new List<SimGeoIOError>();
            var projectData = project.AllProjectDataManagers;
            var tempFolder = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "geoimport_" + Guid.NewGuid().ToString("N")));
            tempFolder.Create();
            try
            {
                ZipFile.ExtractToDirectory(file.FullName, tempFolder.FullName);

                //Copy the geometry files, remember the new keys
                var keyMap = new Dictionary<int, ResourceFileEntry>();
                foreach (var geometryFile in tempFolder.GetFiles("*" + geometryFileExtension))
                {
                    if (!int.TryParse(Path.GetFileNameWithoutExtension(geometryFile.Name), NumberStyles.Integer, CultureInfo.InvariantCulture, out var oldKey))
                        continue;
                    keyMap[oldKey] = project.CopyResourceAsContainedFileEntry(geometryFile, targetFolder, nameCollisionFormat);
                }

                //Move links between the files to the new keys
                foreach (var resource in keyMap.Values)
                {
                    var lines = File.ReadAllLines(resource.CurrentFullPath, Encoding.UTF8).ToList();
                    for (int i = 0; i < lines.Count; i++)
                    {
                        if (!lines[i].StartsWith("LINK "))
                            continue;
                        int.TryParse(lines[i].Substring(5), NumberStyles.Integer, CultureInfo.InvariantCulture, out var oldKey);
                        if (keyMap.TryGetValue(oldKey, out var linked))
                            lines[i] = "LINK " + linked.Key.ToString(CultureInfo.InvariantCulture);
                        else
                        {
                            errors.Add(new SimGeoIOError(SimGeoIOErrorReason.FailedToConvertReference, new object[] { oldKey }));
                            lines.RemoveAt(i);
                            i--;
                        }
                    }
                    File.WriteAllText(resource.CurrentFullPath, string.Join("\n", lines) + "\n", new UTF8Encoding(false));
                }

                //Relations
                var relationFile = new FileInfo(Path.Combine(tempFolder.FullName, geometryRelationsEntry));
                if (relationFile.Exists)
                {
                    var relations = SimGeometryRelationSerializer.FromXml(XElement.Load(relationFile.FullName), projectData.Taxonomies,
                        r => keyMap.TryGetValue(r.FileId, out var resource) ? new SimBaseGeometryReference(project.GlobalID, resource.Key, r.BaseGeometryId) : null);
                    foreach (var relation in relations)
                        projectData.GeometryRelations.Add(relation);
                }
            }
            finally
            {
                tempFolder.Delete(true);
            }
            return errors;
        }
    }
}
