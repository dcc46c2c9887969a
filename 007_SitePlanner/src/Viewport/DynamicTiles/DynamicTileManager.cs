using BruTile;
using BruTile.Predefined;
using BruTile.Web;
using HelixToolkit.SharpDX.Core;
using HelixToolkit.Wpf.SharpDX;
using SIMULTAN.Data.SimMath;
using SitePlanner.Projections;
using SitePlanner.Viewport.Materials;
using SitePlanner.Viewport.Terrain;
using System;
using System.Collections.Generic;
using System.Linq;
using Vector3 = SharpDX.Vector3;

namespace SitePlanner.Viewport.DynamicTiles
{
    /// <summary>
    /// Shows the map tiles around the camera target in a viewport. The zoom level follows the distance of the camera,
    /// tiles are kept in a <see cref="TimestampMemoryCache{T}"/> and shown as <see cref="CustomTileModel3D"/>s lying on
    /// the ground (world space height 0).
    /// </summary>
    public class DynamicTileManager
    {
        /// <summary>
        /// The tile sources the site planner may show (their attributions are listed in the license widget)
        /// </summary>
        public static List<KnownTileSource> AllowedTileSources { get; } = new List<KnownTileSource>() { KnownTileSource.OpenStreetMap };

        /// <summary>
        /// Number of tiles shown on each side of the tile under the camera target
        /// </summary>
        private const int TilesAroundTarget = 2;

        /// <summary>
        /// The tile source whose tile grid is shown
        /// </summary>
        public HttpTileSource TileSource { get; }

        /// <summary>
        /// The zoom level of the shown tiles
        /// </summary>
        public int CurrentZoomLevel { get; private set; }

        private Viewport3DX viewport;
        private WorldSpaceProjection projection;
        private TimestampMemoryCache<Tile> cache;
        private List<Tile> shownTiles = new List<Tile>();

        /// <summary>
        /// Initializes a new instance of the DynamicTileManager class
        /// </summary>
        /// <param name="viewport">The viewport the tiles are shown in</param>
        /// <param name="projection">Converts the tile coordinates (Web Mercator) into world space</param>
        /// <param name="tileSource">The tile source to show</param>
        public DynamicTileManager(Viewport3DX viewport, WorldSpaceProjection projection, KnownTileSource tileSource)
        {
            this.viewport = viewport;
            this.projection = projection;
            this.TileSource = KnownTileSources.Create(tileSource);
            this.CurrentZoomLevel = this.TileSource.Schema.Resolutions.Keys.Min();
            // Shown tiles are never evicted, so a full cache only drops tiles which are out of view
            this.cache = new TimestampMemoryCache<Tile>(50, 200, index => shownTiles.Any(x => x.Index.Equals(index)));
        }

        /// <summary>
        /// Shows the tiles around a point at the zoom level that suits a camera distance
        /// </summary>
        /// <param name="targetWS">The camera target in world space</param>
        /// <param name="cameraDistance">The distance of the camera to the target in world space units</param>
        public void Update(SimPoint3D targetWS, double cameraDistance)
        {
            var schema = this.TileSource.Schema;
            int minLevel = schema.Resolutions.Keys.Min();
            int maxLevel = schema.Resolutions.Keys.Max();

            // One tile edge should be about as long as the camera distance
            double worldWidth = schema.Resolutions[minLevel].UnitsPerPixel * schema.GetTileWidth(minLevel) * Math.Pow(2, minLevel);
            int level = cameraDistance > 0 ? (int)Math.Round(Math.Log(worldWidth / cameraDistance, 2)) : maxLevel;
            this.CurrentZoomLevel = Math.Max(minLevel, Math.Min(maxLevel, level));

            double tileWidth = schema.Resolutions[CurrentZoomLevel].UnitsPerPixel * schema.GetTileWidth(CurrentZoomLevel);
            double tileHeight = schema.Resolutions[CurrentZoomLevel].UnitsPerPixel * schema.GetTileHeight(CurrentZoomLevel);
            int tileCount = (int)Math.Pow(2, CurrentZoomLevel);

            var targetMercator = projection.ToMercator(targetWS);
            int centerCol = (int)Math.Floor((targetMercator.X - schema.GetOriginX(CurrentZoomLevel)) / tileWidth);
            int centerRow = schema.YAxis == YAxis.OSM ?
                (int)Math.Floor((schema.GetOriginY(CurrentZoomLevel) - targetMercator.Y) / tileHeight) :
                (int)Math.Floor((targetMercator.Y - schema.GetOriginY(CurrentZoomLevel)) / tileHeight);

            var newTiles = new List<Tile>();
            for (int col = centerCol - TilesAroundTarget; col <= centerCol + TilesAroundTarget; col++)
            {
                for (int row = centerRow - TilesAroundTarget; row <= centerRow + TilesAroundTarget; row++)
                {
                    if (col >= 0 && col < tileCount && row >= 0 && row < tileCount)
                    {
                        var index = new TileIndex(col, row, CurrentZoomLevel);
                        var tile = cache.Find(index);
                        if (tile == null)
                        {
                            tile = CreateTile(index);
                            cache.Add(index, tile);
                        }
                        newTiles.Add(tile);
                    }
                }
            }

            foreach (var tile in shownTiles.Except(newTiles))
                viewport.Items.Remove(tile.Model);
            foreach (var tile in newTiles.Except(shownTiles))
                viewport.Items.Add(tile.Model);
            shownTiles = newTiles;
        }

        /// <summary>
        /// Removes all shown tiles from the viewport and empties the cache
        /// </summary>
        public void Clear()
        {
            foreach (var tile in shownTiles)
                viewport.Items.Remove(tile.Model);
            shownTiles.Clear();
            cache.Clear();
        }

        private Tile CreateTile(TileIndex index)
        {
            var extent = TileUtils.ExtentFromIndex(index, this.TileSource.Schema);

            // Corners in the order bottom-left, bottom-right, top-right, top-left
            var corners = new List<SimPoint3D>()
            {
                projection.FromMercator(new SimPoint3D(extent.MinX, extent.MinY, 0)),
                projection.FromMercator(new SimPoint3D(extent.MaxX, extent.MinY, 0)),
                projection.FromMercator(new SimPoint3D(extent.MaxX, extent.MaxY, 0)),
                projection.FromMercator(new SimPoint3D(extent.MinX, extent.MaxY, 0)),
            };
            var up = new Vector3(0, 1, 0);

            var geometry = TileUtils.GenerateTileGeometry(corners.Select(x => new Vector3((float)x.X, (float)x.Y, (float)x.Z)).ToList(),
                new List<Vector3>() { up, up, up, up }, 1, 0, 0, 1.0f);

            return new Tile(index)
            {
                Model = new CustomTileModel3D()
                {
                    Geometry = geometry,
                    SpatialBounds = corners.Select(x => new System.Windows.Media.Media3D.Point3D(x.X, x.Y, x.Z)).ToList(),
                }
            };
        }
    }
}
