using System;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// A zero-based cell position in a sheet
    /// </summary>
    public struct RowColumnIndex : IEquatable<RowColumnIndex>
    {
        /// <summary>
        /// The row (zero-based)
        /// </summary>
        public int Row { get; }
        /// <summary>
        /// The column (zero-based)
        /// </summary>
        public int Column { get; }

        /// <summary>
        /// Initializes a new instance of the RowColumnIndex struct
        /// </summary>
        /// <param name="row">The row</param>
        /// <param name="column">The column</param>
        public RowColumnIndex(int row, int column)
        {
            this.Row = row;
            this.Column = column;
        }

        /// <summary>
        /// Converts the index to an <see cref="IntIndex2D"/> (X = column, Y = row)
        /// </summary>
        /// <returns>The index</returns>
        public IntIndex2D ToIndex2D()
        {
            return new IntIndex2D(this.Column, this.Row);
        }

        /// <summary>
        /// Creates an index from an <see cref="IntIndex2D"/> (X = column, Y = row)
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>The row/column index</returns>
        public static RowColumnIndex FromIndex2D(IntIndex2D index)
        {
            return new RowColumnIndex(index.Y, index.X);
        }

        /// <summary>
        /// Returns this index moved by an offset
        /// </summary>
        /// <param name="offset">The offset</param>
        /// <returns>The moved index</returns>
        internal RowColumnIndex Add(RowColumnIndex offset)
        {
            return new RowColumnIndex(this.Row + offset.Row, this.Column + offset.Column);
        }

        /// <inheritdoc />
        public bool Equals(RowColumnIndex other)
        {
            return this.Row == other.Row && this.Column == other.Column;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is RowColumnIndex other && Equals(other);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return this.Row * 397 ^ this.Column;
        }

        /// <summary>
        /// Compares two indices
        /// </summary>
        /// <param name="lhs">The first index</param>
        /// <param name="rhs">The second index</param>
        /// <returns>True when row and column are equal</returns>
        public static bool operator ==(RowColumnIndex lhs, RowColumnIndex rhs)
        {
            return lhs.Equals(rhs);
        }

        /// <summary>
        /// Compares two indices
        /// </summary>
        /// <param name="lhs">The first index</param>
        /// <param name="rhs">The second index</param>
        /// <returns>True when row or column differ</returns>
        public static bool operator !=(RowColumnIndex lhs, RowColumnIndex rhs)
        {
            return !lhs.Equals(rhs);
        }
    }
}
