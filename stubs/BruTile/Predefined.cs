// Stand-in for BruTile.Predefined: KnownTileSource, KnownTileSources and GlobalSphericalMercator, the tile sources
// known by name and the Web Mercator tile grid they use.
using BruTile.Web;
using System;
using System.Collections.Generic;

namespace BruTile.Predefined
{
    /// <summary>
    /// Tile sources known by name
    /// </summary>
    public enum KnownTileSource
    {
        /// <summary>
        /// The OpenStreetMap standard map
        /// </summary>
        OpenStreetMap,
    }

    /// <summary>
    /// Creates the tile sources known by name
    /// </summary>
    public static class KnownTileSources
    {
        /// <summary>
        /// Creates a known tile source
        /// </summary>
        /// <param name="source">The source to create</param>
        /// <returns>The tile source with its name, grid and attribution</returns>
        public static HttpTileSource Create(KnownTileSource source)
        {
            switch (source)
            {
                case KnownTileSource.OpenStreetMap:
                    return new HttpTileSource(new GlobalSphericalMercator(0, 18), "OpenStreetMap",
                        new Attribution("© OpenStreetMap contributors", "https://www.openstreetmap.org/copyright"));
                default:
                    throw new NotSupportedException(source.ToString());
            }
        }
    }

    /// <summary>
    /// The Web Mercator tile grid of 256 pixel tiles with the origin at the top left, as used by OpenStreetMap
    /// </summary>
    public class GlobalSphericalMercator : ITileSchema
    {
        private const double HalfCircumference = 20037508.342789244;
        private const int TileSize = 256;

        /// <inheritdoc />
        public YAxis YAxis => YAxis.OSM;
        /// <inheritdoc />
        public IDictionary<int, Resolution> Resolutions { get; }

        /// <summary>
        /// Creates the grid for a range of zoom levels
        /// </summary>
        /// <param name="minZoomLevel">The lowest zoom level</param>
        /// <param name="maxZoomLevel">The highest zoom level</param>
        public GlobalSphericalMercator(int minZoomLevel, int maxZoomLevel)
        {
            Resolutions = new Dictionary<int, Resolution>();
            for (int level = minZoomLevel; level <= maxZoomLevel; level++)
            {
                // At level 0 one tile covers the world; each level halves the units per pixel
                Resolutions.Add(level, new Resolution(level, 2 * HalfCircumference / TileSize / Math.Pow(2, level)));
            }
        }

        /// <inheritdoc />
        public int GetTileWidth(int level) => TileSize;
        /// <inheritdoc />
        public int GetTileHeight(int level) => TileSize;
        /// <inheritdoc />
        public double GetOriginX(int level) => -HalfCircumference;
        /// <inheritdoc />
        public double GetOriginY(int level) => HalfCircumference;
    }
}
