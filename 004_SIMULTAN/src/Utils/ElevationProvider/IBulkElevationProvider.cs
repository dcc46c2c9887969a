namespace SIMULTAN.Utils.ElevationProvider
{
    /// <summary>
    /// An elevation provider that supplies the heights of whole map areas at once (used for the terrain of site planner
    /// maps). A map stores the provider by the name of its type (<see cref="Data.SitePlanner.SitePlannerMap.ElevationProviderTypeName"/>)
    /// </summary>
    public interface IBulkElevationProvider
    {
    }
}
