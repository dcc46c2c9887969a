// Stand-in for DotSpatial.Projections: Reproject, which converts points between the coordinate systems of
// KnownCoordinateSystems (WGS 1984 and Web Mercator).
using System;

namespace DotSpatial.Projections
{
    /// <summary>
    /// Converts points between coordinate systems
    /// </summary>
    public static class Reproject
    {
        /// <summary>
        /// Radius of the Web Mercator sphere, the WGS 1984 major axis in metres
        /// </summary>
        private const double EarthRadius = 6378137.0;

        /// <summary>
        /// Converts points in place from one coordinate system into another. Heights are not changed by the
        /// systems known here, so <paramref name="z"/> is left as it is.
        /// </summary>
        /// <param name="xy">Interleaved X and Y coordinates: x0, y0, x1, y1, ...</param>
        /// <param name="z">The heights of the points</param>
        /// <param name="source">The system the points are in</param>
        /// <param name="dest">The system to convert into</param>
        /// <param name="startIndex">Index of the first point to convert</param>
        /// <param name="numPoints">Number of points to convert</param>
        public static void ReprojectPoints(double[] xy, double[] z, ProjectionInfo source, ProjectionInfo dest, int startIndex, int numPoints)
        {
            if (source.EpsgCode == dest.EpsgCode)
                return;

            for (int i = startIndex; i < startIndex + numPoints; i++)
            {
                double x = xy[i * 2];
                double y = xy[i * 2 + 1];
                if (source.IsLatLon)
                {
                    // Longitude and latitude in degrees to metres
                    xy[i * 2] = EarthRadius * x * Math.PI / 180.0;
                    xy[i * 2 + 1] = EarthRadius * Math.Log(Math.Tan(Math.PI / 4.0 + y * Math.PI / 360.0));
                }
                else
                {
                    // Metres to longitude and latitude in degrees
                    xy[i * 2] = x / EarthRadius * 180.0 / Math.PI;
                    xy[i * 2 + 1] = (2.0 * Math.Atan(Math.Exp(y / EarthRadius)) - Math.PI / 2.0) * 180.0 / Math.PI;
                }
            }
        }
    }
}
