using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Serializer.Taxonomy;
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
        /// Writes taxonomies into a taxonomy file
        /// </summary>
        /// <param name="file">The file, an existing file is overwritten</param>
        /// <param name="taxonomies">The taxonomies to export</param>
        public static void ExportTaxonomies(FileInfo file, IEnumerable<SimTaxonomy> taxonomies)
        {
            if (taxonomies == null)
                throw new ArgumentNullException(nameof(taxonomies));

            TaxonomySerializer.Write(file, taxonomies.ToList());
        }

        /// <summary>
        /// Adds the taxonomies of a taxonomy file to the taxonomies of a project. The taxonomies and entries get new
        /// ids; default taxonomies the project has already are not imported again
        /// </summary>
        /// <param name="taxonomies">The taxonomies of the project</param>
        /// <param name="file">The taxonomy file</param>
        /// <returns>The imported taxonomies</returns>
        public static List<SimTaxonomy> ImportTaxonomies(SimTaxonomyCollection taxonomies, FileInfo file)
        {
            return TaxonomySerializer.Read(file, taxonomies, false);
        }
    }
}
