// Stand-in for DotSpatial.Projections: KnownCoordinateSystems with the geographic and projected world systems the
// project uses (WGS 1984 and Web Mercator).

namespace DotSpatial.Projections
{
    /// <summary>
    /// Coordinate systems known by name
    /// </summary>
    public static class KnownCoordinateSystems
    {
        /// <summary>
        /// Geographic coordinate systems
        /// </summary>
        public static readonly GeographicSystems Geographic = new GeographicSystems();
        /// <summary>
        /// Projected coordinate systems
        /// </summary>
        public static readonly ProjectedSystems Projected = new ProjectedSystems();
    }

    /// <summary>
    /// Geographic coordinate systems by region
    /// </summary>
    public class GeographicSystems
    {
        /// <summary>
        /// Systems covering the world
        /// </summary>
        public readonly GeographicCategories.World World = new GeographicCategories.World();
    }

    /// <summary>
    /// Projected coordinate systems by region
    /// </summary>
    public class ProjectedSystems
    {
        /// <summary>
        /// Systems covering the world
        /// </summary>
        public readonly ProjectedCategories.World World = new ProjectedCategories.World();
    }
}

namespace DotSpatial.Projections.GeographicCategories
{
    /// <summary>
    /// Geographic coordinate systems covering the world
    /// </summary>
    public class World
    {
        /// <summary>
        /// WGS 1984: longitude and latitude in degrees (EPSG 4326)
        /// </summary>
        public readonly ProjectionInfo WGS1984 = new ProjectionInfo(4326);
    }
}

namespace DotSpatial.Projections.ProjectedCategories
{
    /// <summary>
    /// Projected coordinate systems covering the world
    /// </summary>
    public class World
    {
        /// <summary>
        /// Web Mercator on the sphere of the WGS 1984 major axis, in metres (EPSG 3857)
        /// </summary>
        public readonly ProjectionInfo WebMercator = new ProjectionInfo(3857);
    }
}
