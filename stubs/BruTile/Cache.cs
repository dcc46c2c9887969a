// Stand-in for BruTile.Cache: ITileCache, the interface of a store of tiles by tile index.

namespace BruTile.Cache
{
    /// <summary>
    /// A store of tiles by tile index
    /// </summary>
    /// <typeparam name="T">The type of the stored tiles</typeparam>
    public interface ITileCache<T>
    {
        /// <summary>
        /// Adds a tile, replacing a tile stored under the same index
        /// </summary>
        void Add(TileIndex index, T tile);
        /// <summary>
        /// Removes the tile stored under an index
        /// </summary>
        void Remove(TileIndex index);
        /// <summary>
        /// Returns the tile stored under an index, or the default value when there is none
        /// </summary>
        T Find(TileIndex index);
    }
}
