using SIMULTAN.Data;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SitePlanner;
using SIMULTAN.Data.ValueMappings;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.ValueMappings;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using static SIMULTAN.Serializer.XmlFiles;

namespace SIMULTAN.Serializer.SitePlanner
{
    /// <summary>
    /// Writes site plans (.spdxf) and maps (.gmdxf) into their XML files and reads them back. An empty file (as created
    /// for a new resource) holds an empty site plan or map. Resources are stored by project id and key, value mappings by
    /// their local id, so the assets and value mappings of the project have to be read first
    /// </summary>
    public static class SitePlannerSerializer
    {
        #region Names

        private const int Version = 1;

        private const string SitePlannerElement = "SitePlannerProject";
        private const string IsValueMappingEnabledAttribute = "IsValueMappingEnabled";
        private const string ActiveValueMappingAttribute = "ActiveValueMapping";
        private const string ValueMappingElement = "ValueMapping";
        private const string BuildingElement = "Building";
        private const string MapElement = "Map";
        private const string IdAttribute = "Id";
        private const string ColorAttribute = "Color";
        private const string ElevationProviderAttribute = "ElevationProvider";
        private const string GridCellSizeAttribute = "GridCellSize";

        private const string GeoMapElement = "GeoMap";
        private const string MapImageElement = "MapImage";
        private const string GeoReferenceElement = "GeoReference";
        private const string ImagePositionAttribute = "ImagePosition";
        private const string ReferencePointAttribute = "ReferencePoint";

        private const string ProjectIdAttribute = "ProjectId";
        private const string ResourceAttribute = "Resource";

        #endregion

        #region Site plans

        /// <summary>
        /// Writes a site plan into a file
        /// </summary>
        /// <param name="file">The file, an existing file is overwritten</param>
        /// <param name="project">The site plan</param>
        public static void WriteSitePlannerProject(FileInfo file, SitePlannerProject project)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (project == null)
                throw new ArgumentNullException(nameof(project));

            var root = new XElement(SitePlannerElement, new XAttribute(VersionAttribute, Version),
                new XAttribute(IsValueMappingEnabledAttribute, project.IsValueMappingEnabled));
            if (project.ActiveValueMapping != null)
                root.Add(new XAttribute(ActiveValueMappingAttribute, project.ActiveValueMapping.Id.LocalId));

            root.Add(project.ValueMappings.Select(x => new XElement(ValueMappingElement, new XAttribute(IdAttribute, x.Id.LocalId))));
            root.Add(project.Maps.Select(x => WriteReference(new XElement(MapElement,
                new XAttribute(ElevationProviderAttribute, x.ElevationProviderTypeName ?? string.Empty),
                new XAttribute(GridCellSizeAttribute, x.GridCellSize)), x.GeoMapRes)));
            root.Add(project.Buildings.Select(x => WriteReference(new XElement(BuildingElement,
                new XAttribute(IdAttribute, x.ID),
                new XAttribute(ColorAttribute, x.CustomColor.ToString())), x.GeometryModelRes)));

            new XDocument(root).Save(file.FullName);
        }

        /// <summary>
        /// Reads the site plan stored in a resource file. Maps and buildings whose resource no longer exists in the
        /// project are dropped
        /// </summary>
        /// <param name="sitePlannerFile">The site planner file</param>
        /// <param name="projectData">The project data with the assets and value mappings the site plan refers to</param>
        /// <returns>The site plan</returns>
        /// <exception cref="FormatException">Thrown when the file is no site planner file</exception>
        public static SitePlannerProject ReadSitePlannerProject(ResourceFileEntry sitePlannerFile, ProjectData projectData)
        {
            if (sitePlannerFile == null)
                throw new ArgumentNullException(nameof(sitePlannerFile));
            if (projectData == null)
                throw new ArgumentNullException(nameof(projectData));

            var project = new SitePlannerProject(sitePlannerFile);
            var root = LoadRoot(sitePlannerFile, SitePlannerElement);
            if (root == null)
                return project;

            foreach (var element in root.Elements(ValueMappingElement))
            {
                var mapping = GetValueMapping(projectData, (long)element.Attribute(IdAttribute));
                if (mapping != null)
                    project.ValueMappings.Add(mapping);
            }
            var active = (long?)root.Attribute(ActiveValueMappingAttribute);
            if (active != null)
                project.ActiveValueMapping = GetValueMapping(projectData, active.Value);
            project.IsValueMappingEnabled = (bool)root.Attribute(IsValueMappingEnabledAttribute);

            foreach (var element in root.Elements(MapElement))
            {
                var reference = ReadReference(element, projectData);
                if (reference != null)
                    project.Maps.Add(new SitePlannerMap(reference)
                    {
                        ElevationProviderTypeName = (string)element.Attribute(ElevationProviderAttribute),
                        GridCellSize = (int)element.Attribute(GridCellSizeAttribute),
                    });
            }
            foreach (var element in root.Elements(BuildingElement))
            {
                var reference = ReadReference(element, projectData);
                if (reference != null)
                    project.Buildings.Add(new SitePlannerBuilding((ulong)element.Attribute(IdAttribute), reference)
                    {
                        CustomColor = ValueMappingSerializer.ParseColor((string)element.Attribute(ColorAttribute)),
                    });
            }

            return project;
        }

        #endregion

        #region Maps

        /// <summary>
        /// Writes a map into a file
        /// </summary>
        /// <param name="file">The file, an existing file is overwritten</param>
        /// <param name="map">The map</param>
        public static void WriteGeoMap(FileInfo file, GeoMap map)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (map == null)
                throw new ArgumentNullException(nameof(map));

            var root = new XElement(GeoMapElement, new XAttribute(VersionAttribute, Version));
            if (map.MapImageRes != null)
                root.Add(WriteReference(new XElement(MapImageElement), map.MapImageRes));
            root.Add(map.GeoReferences.Select(x => new XElement(GeoReferenceElement,
                new XAttribute(ImagePositionAttribute, x.ImagePosition.ToString()),
                new XAttribute(ReferencePointAttribute, x.ReferencePoint.ToString()))));

            new XDocument(root).Save(file.FullName);
        }

        /// <summary>
        /// Reads the map stored in a resource file. An image whose resource no longer exists in the project is dropped
        /// </summary>
        /// <param name="geoMapFile">The map file</param>
        /// <param name="projectData">The project data with the assets the map refers to</param>
        /// <returns>The map</returns>
        /// <exception cref="FormatException">Thrown when the file is no map file</exception>
        public static GeoMap ReadGeoMap(ResourceFileEntry geoMapFile, ProjectData projectData)
        {
            if (geoMapFile == null)
                throw new ArgumentNullException(nameof(geoMapFile));
            if (projectData == null)
                throw new ArgumentNullException(nameof(projectData));

            var map = new GeoMap(geoMapFile);
            var root = LoadRoot(geoMapFile, GeoMapElement);
            if (root == null)
                return map;

            var image = root.Element(MapImageElement);
            if (image != null)
                map.MapImageRes = ReadReference(image, projectData);
            foreach (var element in root.Elements(GeoReferenceElement))
                map.GeoReferences.Add(new ImageGeoReference(SimPoint.Parse((string)element.Attribute(ImagePositionAttribute)),
                    SimPoint3D.Parse((string)element.Attribute(ReferencePointAttribute))));

            return map;
        }

        #endregion

        /// <summary>
        /// Returns the root element of a file, null when the file is empty
        /// </summary>
        private static XElement LoadRoot(ResourceFileEntry resource, string rootName)
        {
            var file = new FileInfo(resource.CurrentFullPath);
            if (file.Length == 0)
                return null;

            var root = XDocument.Load(file.FullName).Root;
            XmlFiles.CheckRoot(root, rootName, Version, string.Format("The file {0} contains no {1}", file.Name, rootName));
            return root;
        }

        private static XElement WriteReference(XElement element, ResourceReference reference)
        {
            element.Add(new XAttribute(ProjectIdAttribute, reference.ProjectId), new XAttribute(ResourceAttribute, reference.ResourceIndex));
            return element;
        }

        private static ResourceReference ReadReference(XElement element, ProjectData projectData)
        {
            var resource = projectData.AssetManager.GetResource((int)element.Attribute(ResourceAttribute)) as ResourceFileEntry;
            if (resource == null)
                return null;
            return new ResourceReference((Guid)element.Attribute(ProjectIdAttribute), resource);
        }

        private static SimValueMapping GetValueMapping(ProjectData projectData, long localId)
        {
            return projectData.IdGenerator.GetById<SimValueMapping>(new SimId(projectData.Owner, localId));
        }
    }
}
