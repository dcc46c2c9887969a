using SIMULTAN.Data.Assets;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.SitePlanner;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SIMULTAN.Data.SitePlanner
{
    /// <summary>
    /// Manages the site plans (.spdxf) and maps (.gmdxf) of a project. Each lives in its own resource file, which is read
    /// when the site plan or map is first asked for and written back when its editor closes and when the project is saved
    /// </summary>
    public class SitePlannerManager : ISimManagedCollection
    {
        #region Properties

        /// <inheritdoc />
        public ProjectData ProjectData { get; }

        #endregion

        private List<SitePlannerProject> sitePlannerProjects = new List<SitePlannerProject>();
        private List<GeoMap> geoMaps = new List<GeoMap>();
        private HashSet<SitePlannerProject> openSitePlannerProjects = new HashSet<SitePlannerProject>();
        private HashSet<GeoMap> openGeoMaps = new HashSet<GeoMap>();
        private ulong lastBuildingId = 0;

        /// <summary>
        /// Initializes a new instance of the SitePlannerManager class
        /// </summary>
        /// <param name="projectData">The project data this manager belongs to</param>
        public SitePlannerManager(ProjectData projectData)
        {
            this.ProjectData = projectData;
        }

        #region Site plans

        /// <summary>
        /// Returns the site plan stored in a file, reading the file when the site plan has not been read before
        /// </summary>
        /// <param name="file">The site planner file (a resource of the project)</param>
        /// <returns>The site plan</returns>
        /// <exception cref="ArgumentException">Thrown when the file is no resource of the project</exception>
        public SitePlannerProject GetSitePlannerProjectByFile(FileInfo file)
        {
            var project = this.sitePlannerProjects.FirstOrDefault(x => IsSameFile(x.SitePlannerFile, file));
            if (project == null)
            {
                project = SitePlannerSerializer.ReadSitePlannerProject(GetResource(file), this.ProjectData);
                project.Factory = this;
                this.sitePlannerProjects.Add(project);
            }
            return project;
        }

        /// <summary>
        /// Returns whether an editor has the site plan of a file open
        /// </summary>
        /// <param name="file">The site planner file</param>
        /// <returns>True when the site plan is open</returns>
        public bool IsSitePlannerFileOpen(FileInfo file)
        {
            return this.openSitePlannerProjects.Any(x => IsSameFile(x.SitePlannerFile, file));
        }

        /// <summary>
        /// Marks a site plan as open in an editor
        /// </summary>
        /// <param name="project">The site plan</param>
        public void OpenSitePlannerProject(SitePlannerProject project)
        {
            this.openSitePlannerProjects.Add(project);
        }

        /// <summary>
        /// Writes a site plan into its file and marks it as closed
        /// </summary>
        /// <param name="project">The site plan</param>
        public void CloseSitePlannerProject(SitePlannerProject project)
        {
            if (this.openSitePlannerProjects.Remove(project))
                SitePlannerSerializer.WriteSitePlannerProject(new FileInfo(project.SitePlannerFile.CurrentFullPath), project);
        }

        /// <summary>
        /// Returns a building id which no building of the read site plans uses and which has not been handed out before
        /// </summary>
        /// <returns>The id</returns>
        public ulong GenerateUniqueBuildingID()
        {
            this.lastBuildingId = Math.Max(this.lastBuildingId,
                this.sitePlannerProjects.SelectMany(x => x.Buildings).Select(x => x.ID).DefaultIfEmpty(0UL).Max());
            this.lastBuildingId++;
            return this.lastBuildingId;
        }

        #endregion

        #region Maps

        /// <summary>
        /// Returns the map stored in a file, reading the file when the map has not been read before
        /// </summary>
        /// <param name="file">The map file (a resource of the project)</param>
        /// <returns>The map</returns>
        /// <exception cref="ArgumentException">Thrown when the file is no resource of the project</exception>
        public GeoMap GetGeoMapByFile(FileInfo file)
        {
            var map = this.geoMaps.FirstOrDefault(x => IsSameFile(x.GeoMapFile, file));
            if (map == null)
            {
                map = SitePlannerSerializer.ReadGeoMap(GetResource(file), this.ProjectData);
                map.Factory = this;
                this.geoMaps.Add(map);
            }
            return map;
        }

        /// <summary>
        /// Returns whether an editor has the map of a file open
        /// </summary>
        /// <param name="file">The map file</param>
        /// <returns>True when the map is open</returns>
        public bool IsMapFileOpen(FileInfo file)
        {
            return this.openGeoMaps.Any(x => IsSameFile(x.GeoMapFile, file));
        }

        /// <summary>
        /// Marks a map as open in an editor
        /// </summary>
        /// <param name="map">The map</param>
        public void OpenSitePlannerMap(GeoMap map)
        {
            this.openGeoMaps.Add(map);
        }

        /// <summary>
        /// Writes a map into its file and marks it as closed
        /// </summary>
        /// <param name="map">The map</param>
        public void CloseSitePlannerMap(GeoMap map)
        {
            if (this.openGeoMaps.Remove(map))
                SitePlannerSerializer.WriteGeoMap(new FileInfo(map.GeoMapFile.CurrentFullPath), map);
        }

        #endregion

        /// <summary>
        /// Returns whether an editor has the site plan or the map of a resource open
        /// </summary>
        /// <param name="file">The site planner or map file</param>
        /// <returns>True when it is open</returns>
        public bool IsFileOpen(ResourceFileEntry file)
        {
            var fileInfo = new FileInfo(file.CurrentFullPath);
            return IsSitePlannerFileOpen(fileInfo) || IsMapFileOpen(fileInfo);
        }

        #region Project

        /// <summary>
        /// Writes all site plans and maps which have been read into their files. Called when the project is saved
        /// </summary>
        public void Save()
        {
            foreach (var project in this.sitePlannerProjects.Where(x => x.SitePlannerFile.Exists))
                SitePlannerSerializer.WriteSitePlannerProject(new FileInfo(project.SitePlannerFile.CurrentFullPath), project);
            foreach (var map in this.geoMaps.Where(x => x.GeoMapFile.Exists))
                SitePlannerSerializer.WriteGeoMap(new FileInfo(map.GeoMapFile.CurrentFullPath), map);
        }

        /// <summary>
        /// Forgets all site plans and maps. Called when the project is closed
        /// </summary>
        public void ClearRecords()
        {
            this.sitePlannerProjects.ForEach(x => x.Factory = null);
            this.geoMaps.ForEach(x => x.Factory = null);
            this.sitePlannerProjects.Clear();
            this.geoMaps.Clear();
            this.openSitePlannerProjects.Clear();
            this.openGeoMaps.Clear();
            this.lastBuildingId = 0;
        }

        #endregion

        private ResourceFileEntry GetResource(FileInfo file)
        {
            var resource = this.ProjectData.AssetManager.GetResource(file);
            if (resource == null)
                throw new ArgumentException(string.Format("The file {0} is no resource of the project", file.FullName), nameof(file));
            return resource;
        }

        private static bool IsSameFile(ResourceFileEntry resource, FileInfo file)
        {
            return string.Equals(Path.GetFullPath(resource.CurrentFullPath), Path.GetFullPath(file.FullName), StringComparison.OrdinalIgnoreCase);
        }
    }
}
