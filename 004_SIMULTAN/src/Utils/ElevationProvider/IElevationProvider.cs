namespace SIMULTAN.Utils.ElevationProvider
{
    /// <summary>
    /// Provides the elevation (height above sea level) of single points given in longitude and latitude
    /// (World geodetic system 1984)
    /// </summary>
    public interface IElevationProvider
    {
        /// <summary>
        /// The maximum zoom level the provider supports. Higher zoom levels may give a finer resolution
        /// </summary>
        int MaxZoomLevel { get; }

        /// <summary>
        /// Returns the elevation at a point
        /// </summary>
        /// <param name="longitude">The longitude in WGS1984</param>
        /// <param name="latitude">The latitude in WGS1984</param>
        /// <param name="zoomLevel">The zoom level (resolution) at which the elevation is looked up</param>
        /// <returns>The elevation above sea level</returns>
        /// <exception cref="ElevationNotFoundException">Thrown when the provider has no elevation for the point</exception>
        double GetElevationAtPoint(double longitude, double latitude, int zoomLevel = 0);

        /// <summary>
        /// Returns the zoom level at which the resolution of the provider matches a grid cell size
        /// </summary>
        /// <param name="gridCellSize">The desired grid cell size in meters</param>
        /// <returns>The zoom level</returns>
        int GetZoomLevelForGridCellSize(double gridCellSize);

        /// <summary>
        /// Returns the name under which the provider is shown
        /// </summary>
        /// <returns>The displayed name</returns>
        string GetDisplayName();
    }
}
