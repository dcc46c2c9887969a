// Stand-in for BruTile: Extent, TileRange, Resolution, YAxis, ITileSchema and TileTransform, the tile grid
// arithmetic that maps tiles to world coordinates.

namespace BruTile
{
    /// <summary>
    /// An axis aligned rectangle in world coordinates
    /// </summary>
    public struct Extent
    {
        /// <summary>
        /// The smallest X coordinate
        /// </summary>
        public double MinX { get; }
        /// <summary>
        /// The smallest Y coordinate
        /// </summary>
        public double MinY { get; }
        /// <summary>
        /// The largest X coordinate
        /// </summary>
        public double MaxX { get; }
        /// <summary>
        /// The largest Y coordinate
        /// </summary>
        public double MaxY { get; }

        /// <summary>
        /// Creates a new extent
        /// </summary>
        public Extent(double minX, double minY, double maxX, double maxY)
        {
            this.MinX = minX;
            this.MinY = minY;
            this.MaxX = maxX;
            this.MaxY = maxY;
        }
    }

    /// <summary>
    /// A rectangular block of tiles
    /// </summary>
    public struct TileRange
    {
        /// <summary>
        /// The first column of the block
        /// </summary>
        public int FirstCol { get; }
        /// <summary>
        /// The first row of the block
        /// </summary>
        public int FirstRow { get; }
        /// <summary>
        /// The number of columns
        /// </summary>
        public int ColCount { get; }
        /// <summary>
        /// The number of rows
        /// </summary>
        public int RowCount { get; }

        /// <summary>
        /// Creates a block of one tile
        /// </summary>
        /// <param name="col">The column of the tile</param>
        /// <param name="row">The row of the tile</param>
        public TileRange(int col, int row)
        {
            this.FirstCol = col;
            this.FirstRow = row;
            this.ColCount = 1;
            this.RowCount = 1;
        }
    }

    /// <summary>
    /// The resolution of one zoom level
    /// </summary>
    public class Resolution
    {
        /// <summary>
        /// The zoom level
        /// </summary>
        public int Level { get; }
        /// <summary>
        /// World units covered by one pixel
        /// </summary>
        public double UnitsPerPixel { get; }

        /// <summary>
        /// Creates a new resolution
        /// </summary>
        /// <param name="level">The zoom level</param>
        /// <param name="unitsPerPixel">World units covered by one pixel</param>
        public Resolution(int level, double unitsPerPixel)
        {
            this.Level = level;
            this.UnitsPerPixel = unitsPerPixel;
        }
    }

    /// <summary>
    /// The direction rows are counted in
    /// </summary>
    public enum YAxis
    {
        /// <summary>
        /// Rows count upward from the origin at the bottom
        /// </summary>
        TMS,
        /// <summary>
        /// Rows count downward from the origin at the top, as in OpenStreetMap
        /// </summary>
        OSM,
    }

    /// <summary>
    /// The grid of tiles of a tile source
    /// </summary>
    public interface ITileSchema
    {
        /// <summary>
        /// The direction rows are counted in
        /// </summary>
        YAxis YAxis { get; }
        /// <summary>
        /// The resolutions by zoom level
        /// </summary>
        System.Collections.Generic.IDictionary<int, Resolution> Resolutions { get; }
        /// <summary>
        /// Width of a tile in pixels at a zoom level
        /// </summary>
        int GetTileWidth(int level);
        /// <summary>
        /// Height of a tile in pixels at a zoom level
        /// </summary>
        int GetTileHeight(int level);
        /// <summary>
        /// X coordinate of the grid origin at a zoom level
        /// </summary>
        double GetOriginX(int level);
        /// <summary>
        /// Y coordinate of the grid origin at a zoom level
        /// </summary>
        double GetOriginY(int level);
    }

    /// <summary>
    /// Maps tiles to world coordinates
    /// </summary>
    public static class TileTransform
    {
        /// <summary>
        /// Returns the world extent covered by a block of tiles
        /// </summary>
        /// <param name="range">The block of tiles</param>
        /// <param name="level">The zoom level</param>
        /// <param name="schema">The tile grid</param>
        /// <returns>The extent in world coordinates</returns>
        public static Extent TileToWorld(TileRange range, int level, ITileSchema schema)
        {
            double unitsPerPixel = schema.Resolutions[level].UnitsPerPixel;
            double tileWidth = unitsPerPixel * schema.GetTileWidth(level);
            double tileHeight = unitsPerPixel * schema.GetTileHeight(level);
            double originX = schema.GetOriginX(level);
            double originY = schema.GetOriginY(level);

            double minX = originX + range.FirstCol * tileWidth;
            double maxX = originX + (range.FirstCol + range.ColCount) * tileWidth;
            if (schema.YAxis == YAxis.OSM)
            {
                return new Extent(minX, originY - (range.FirstRow + range.RowCount) * tileHeight,
                                  maxX, originY - range.FirstRow * tileHeight);
            }
            return new Extent(minX, originY + range.FirstRow * tileHeight,
                              maxX, originY + (range.FirstRow + range.RowCount) * tileHeight);
        }
    }
}
