using SIMULTAN.Data.Assets;
using System;

namespace SIMULTAN.UI.Services
{
    /// <summary>
    /// Gives access to the resources of the open projects
    /// </summary>
    public interface IAssetManagerService
    {
        /// <summary>
        /// The id of the open project
        /// </summary>
        Guid CurrentProjectGuid { get; }

        /// <summary>
        /// Returns the resources of a project
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <returns>The asset manager of the project, or null when no open project has this id</returns>
        AssetManager GetAssetManager(Guid projectId);
    }
}
