using BruTile;
using SitePlanner.Viewport.Elevation;
using SitePlanner.Viewport.Materials;
using System.Drawing;

namespace SitePlanner.Viewport.Terrain
{
    /// <summary>
    /// One map tile of the terrain: its index, its image and heights (when loaded) and the model which shows it
    /// </summary>
    public class Tile
    {
        /// <summary>
        /// The index (column, row, zoom level) of the tile
        /// </summary>
        public TileIndex Index { get; }

        /// <summary>
        /// The image of the tile. Null while no image has been loaded
        /// </summary>
        public Bitmap Image { get; set; }

        /// <summary>
        /// The heights of the tile. Null while no heights have been loaded
        /// </summary>
        public ElevationTile ElevationTile { get; set; }

        /// <summary>
        /// The model which shows the tile in the viewport
        /// </summary>
        public CustomTileModel3D Model { get; set; }

        /// <summary>
        /// Initializes a new instance of the Tile class
        /// </summary>
        /// <param name="index">The index of the tile</param>
        public Tile(TileIndex index)
        {
            this.Index = index;
        }
    }
}
