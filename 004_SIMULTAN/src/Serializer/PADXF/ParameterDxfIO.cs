using SIMULTAN.Data.Components;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.Components;
using SIMULTAN.Serializer.DXF;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using static SIMULTAN.Serializer.XmlFiles;

namespace SIMULTAN.Serializer.PADXF
{
    /// <summary>
    /// Writes parameters of the parameter library (<see cref="ParameterFactory.ParameterRecord"/>) into an XML file
    /// (".padxf") and reads them back into the library of a project. The parameters are stored like the parameters
    /// of components; taxonomy entries by the keys of their taxonomy and entry, without ids and value sources
    /// </summary>
    public static class ParameterDxfIO
    {
        #region Names

        private const string RootElement = "ParameterRecord";
        private const int Version = 1;

        #endregion

        #region Public

        /// <summary>
        /// Writes parameters into a parameter library file
        /// </summary>
        /// <param name="file">The file, an existing file is overwritten</param>
        /// <param name="projectData">The project data the parameters belong to</param>
        /// <param name="parameters">The parameters to write</param>
        public static void Write(FileInfo file, ProjectData projectData, IEnumerable<SimBaseParameter> parameters)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (projectData == null)
                throw new ArgumentNullException(nameof(projectData));
            if (parameters == null)
                throw new ArgumentNullException(nameof(parameters));

            var root = new XElement(RootElement, new XAttribute(VersionAttribute, Version));
            foreach (var parameter in parameters)
                root.Add(ComponentSerializer.WriteParameter(parameter));
            new XDocument(root).Save(file.FullName);
        }

        /// <summary>
        /// Reads the parameters of a parameter library file and adds them to the parameter library
        /// (<see cref="ProjectData.ParameterLibraryManager"/>) of the project. Taxonomy entries are looked up in the
        /// taxonomies of the project
        /// </summary>
        /// <param name="file">The file</param>
        /// <param name="info">The project the parameters are read into</param>
        /// <exception cref="FormatException">Thrown when the file holds no parameter library, or an enum parameter's
        /// taxonomy entry does not exist in the project. Nothing is added then</exception>
        public static void Read(FileInfo file, DXFParserInfo info)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (info == null)
                throw new ArgumentNullException(nameof(info));
            if (info.ProjectData == null)
                throw new ArgumentException("The parser info has no project data", nameof(info));

            var root = XDocument.Load(file.FullName).Root;
            XmlFiles.CheckRoot(root, RootElement, Version, "The file contains no parameter library");

            var parameters = root.Elements().Select(x => ComponentSerializer.ReadParameter(x, info.ProjectData.Taxonomies)).ToList();
            foreach (var parameter in parameters)
                info.ProjectData.ParameterLibraryManager.ParameterRecord.Add(parameter);
        }

        #endregion
    }
}
