// Stand-in for DotSpatial.Projections: ProjectionInfo, a coordinate system. The stand-in knows two: WGS 1984
// (longitude and latitude in degrees) and Web Mercator (metres on the sphere of the WGS 1984 major axis).

namespace DotSpatial.Projections
{
    /// <summary>
    /// A coordinate system
    /// </summary>
    public class ProjectionInfo
    {
        /// <summary>
        /// The EPSG code of the system: 4326 for WGS 1984, 3857 for Web Mercator
        /// </summary>
        public int EpsgCode { get; }

        /// <summary>
        /// Whether coordinates are longitude and latitude in degrees
        /// </summary>
        public bool IsLatLon => EpsgCode == 4326;

        /// <summary>
        /// Creates a new coordinate system
        /// </summary>
        /// <param name="epsgCode">The EPSG code of the system</param>
        internal ProjectionInfo(int epsgCode)
        {
            this.EpsgCode = epsgCode;
        }
    }
}
