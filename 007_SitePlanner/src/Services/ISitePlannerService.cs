using SIMULTAN.Data.Assets;
using SitePlanner.GeoReferenceMap;
using SitePlanner.ValueMapping;

namespace SitePlanner.Services
{
    /// <summary>
    /// Service for opening, closing and selecting within site plan (.spdxf) and map (.gmdxf) editors
    /// </summary>
    public interface ISitePlannerService
    {
        /// <summary>
        /// Returns whether an editor has the site plan or the map of a resource open
        /// </summary>
        /// <param name="file">The site planner or map file</param>
        /// <returns>True when it is open</returns>
        bool IsOpen(ResourceFileEntry file);

        /// <summary>
        /// Opens the site plan of a file in an editor, or focuses the editor when it is open already
        /// </summary>
        /// <param name="file">The site planner file</param>
        /// <param name="valueMappingTool">The value mapping tool of the main window</param>
        /// <returns>The editor, or null when no file was given</returns>
        SitePlannerVM OpenSitePlannerProject(ResourceFileEntry file, ValueMappingToolVM valueMappingTool);

        /// <summary>
        /// Opens the map of a file in an editor, or focuses the editor when it is open already
        /// </summary>
        /// <param name="file">The map file</param>
        /// <returns>The editor</returns>
        GeoReferenceMapVM OpenSitePlannerMap(ResourceFileEntry file);

        /// <summary>
        /// Closes the editor of a site plan
        /// </summary>
        /// <param name="file">The site planner file</param>
        void CloseSitePlannerProject(ResourceFileEntry file);

        /// <summary>
        /// Closes the editor of a map
        /// </summary>
        /// <param name="file">The map file</param>
        void CloseSitePlannerMap(ResourceFileEntry file);

        /// <summary>
        /// Selects a building in the editor of its site plan, opening the site plan first when no editor shows it
        /// </summary>
        /// <param name="resourceID">The key of the site planner file</param>
        /// <param name="buildingID">The id of the building</param>
        /// <param name="valueMappingTool">The value mapping tool of the main window</param>
        void SelectBuilding(int resourceID, ulong buildingID, ValueMappingToolVM valueMappingTool);
    }
}
