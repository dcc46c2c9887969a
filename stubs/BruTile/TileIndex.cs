// Stand-in for BruTile: TileIndex, the column, row and zoom level of one map tile.
using System;

namespace BruTile
{
    /// <summary>
    /// Identifies one tile by its column, row and zoom level
    /// </summary>
    public struct TileIndex : IEquatable<TileIndex>
    {
        /// <summary>
        /// The column of the tile
        /// </summary>
        public int Col { get; }
        /// <summary>
        /// The row of the tile
        /// </summary>
        public int Row { get; }
        /// <summary>
        /// The zoom level of the tile
        /// </summary>
        public int Level { get; }

        /// <summary>
        /// Creates a new tile index
        /// </summary>
        /// <param name="col">The column of the tile</param>
        /// <param name="row">The row of the tile</param>
        /// <param name="level">The zoom level of the tile</param>
        public TileIndex(int col, int row, int level)
        {
            this.Col = col;
            this.Row = row;
            this.Level = level;
        }

        /// <inheritdoc />
        public bool Equals(TileIndex other)
        {
            return Col == other.Col && Row == other.Row && Level == other.Level;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is TileIndex other && Equals(other);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = Col;
                hash = hash * 397 ^ Row;
                hash = hash * 397 ^ Level;
                return hash;
            }
        }
    }
}
