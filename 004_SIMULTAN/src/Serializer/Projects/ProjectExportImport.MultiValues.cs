using SIMULTAN.Data.MultiValues;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.MultiValues;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SIMULTAN.Serializer.Projects
{
    /// <summary>
    /// Exports parts of a project into library files and imports them into other projects
    /// </summary>
    public static partial class ProjectExportImport
    {
        /// <summary>
        /// Writes value fields into a value field library file
        /// </summary>
        /// <param name="file">The library file, an existing file is overwritten</param>
        /// <param name="collection">The collection the fields belong to</param>
        /// <param name="fields">The fields to export</param>
        /// <exception cref="ArgumentException">Thrown when a field is not part of <paramref name="collection"/></exception>
        public static void ExportMultiValueLibrary(FileInfo file, SimMultiValueCollection collection, IEnumerable<SimMultiValue> fields)
        {
            if (collection == null)
                throw new ArgumentNullException(nameof(collection));
            if (fields == null)
                throw new ArgumentNullException(nameof(fields));

            var fieldList = fields.ToList();
            if (fieldList.Any(x => x.Factory != collection))
                throw new ArgumentException("All value fields have to be part of the collection", nameof(fields));

            MultiValueSerializer.Write(file, fieldList);
        }

        /// <summary>
        /// Adds the value fields of a value field library file to a project. The fields get new ids in the project
        /// </summary>
        /// <param name="project">The project</param>
        /// <param name="file">The library file</param>
        public static void ImportMultiValueLibrary(HierarchicalProject project, FileInfo file)
        {
            if (project == null)
                throw new ArgumentNullException(nameof(project));

            MultiValueSerializer.Read(file, project.AllProjectDataManagers.ValueManager, false);
        }
    }
}
