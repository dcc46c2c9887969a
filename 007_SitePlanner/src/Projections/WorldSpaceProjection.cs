using SIMULTAN.Data.SimMath;
using SitePlanner.Viewport.DynamicTiles;
using System;
using System.Collections.Generic;

namespace SitePlanner.Projections
{
    /// <summary>
    /// Converts points between WGS84 (X = longitude, Y = latitude, Z = height) and the world space of the site planner
    /// viewport. The world space is Web Mercator around an origin: X points east, Y up (height) and Z south, in Web
    /// Mercator metres. Heights are scaled by the Web Mercator scale at the origin, so buildings keep their proportions.
    /// </summary>
    public class WorldSpaceProjection
    {
        /// <summary>
        /// The origin of the world space in Web Mercator metres
        /// </summary>
        public SimPoint3D OriginMercator { get; }

        /// <summary>
        /// Web Mercator metres per metre on the earth at the origin (1 / cos(latitude))
        /// </summary>
        public double HeightScale { get; }

        /// <summary>
        /// Initializes a new instance of the WorldSpaceProjection class
        /// </summary>
        /// <param name="originWGS">The origin of the world space in WGS84</param>
        public WorldSpaceProjection(SimPoint3D originWGS)
        {
            this.OriginMercator = TileUtils.WGStoMERC(new List<SimPoint3D> { originWGS })[0];
            this.HeightScale = 1.0 / Math.Cos(originWGS.Y * Math.PI / 180.0);
        }

        /// <summary>
        /// Converts a point from WGS84 into world space
        /// </summary>
        /// <param name="wgs">The point in WGS84</param>
        /// <returns>The point in world space</returns>
        public SimPoint3D FromWGS(SimPoint3D wgs)
        {
            return FromMercator(TileUtils.WGStoMERC(new List<SimPoint3D> { wgs })[0]);
        }

        /// <summary>
        /// Converts a point from world space into WGS84
        /// </summary>
        /// <param name="ws">The point in world space</param>
        /// <returns>The point in WGS84</returns>
        public SimPoint3D ToWGS(SimPoint3D ws)
        {
            return TileUtils.MERCtoWGS(new List<SimPoint3D> { ToMercator(ws) })[0];
        }

        /// <summary>
        /// Converts a point from Web Mercator (X, Y in metres, Z = height) into world space
        /// </summary>
        /// <param name="mercator">The point in Web Mercator</param>
        /// <returns>The point in world space</returns>
        public SimPoint3D FromMercator(SimPoint3D mercator)
        {
            return new SimPoint3D(mercator.X - OriginMercator.X, mercator.Z * HeightScale, -(mercator.Y - OriginMercator.Y));
        }

        /// <summary>
        /// Converts a point from world space into Web Mercator (X, Y in metres, Z = height)
        /// </summary>
        /// <param name="ws">The point in world space</param>
        /// <returns>The point in Web Mercator</returns>
        public SimPoint3D ToMercator(SimPoint3D ws)
        {
            return new SimPoint3D(ws.X + OriginMercator.X, OriginMercator.Y - ws.Z, ws.Y / HeightScale);
        }
    }
}
