using System;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// A rectangular range of cells in a sheet (zero-based start, sizes in cells)
    /// </summary>
    public struct RowColumnRange
    {
        /// <summary>
        /// The first row
        /// </summary>
        public int RowStart { get; }
        /// <summary>
        /// The first column
        /// </summary>
        public int ColumnStart { get; }
        /// <summary>
        /// The number of rows
        /// </summary>
        public int RowCount { get; }
        /// <summary>
        /// The number of columns
        /// </summary>
        public int ColumnCount { get; }

        /// <summary>
        /// Returns True when the range holds no cell
        /// </summary>
        internal bool IsEmpty => this.RowCount <= 0 || this.ColumnCount <= 0;

        /// <summary>
        /// Initializes a new instance of the RowColumnRange struct
        /// </summary>
        /// <param name="rowStart">The first row</param>
        /// <param name="columnStart">The first column</param>
        /// <param name="rowCount">The number of rows</param>
        /// <param name="columnCount">The number of columns</param>
        public RowColumnRange(int rowStart, int columnStart, int rowCount, int columnCount)
        {
            this.RowStart = rowStart;
            this.ColumnStart = columnStart;
            this.RowCount = rowCount;
            this.ColumnCount = columnCount;
        }

        /// <summary>
        /// Returns the smallest range that holds both ranges. Empty ranges are ignored (when both are empty, the first is returned)
        /// </summary>
        /// <param name="lhs">The first range</param>
        /// <param name="rhs">The second range</param>
        /// <returns>The merged range</returns>
        internal static RowColumnRange Merge(RowColumnRange lhs, RowColumnRange rhs)
        {
            if (rhs.IsEmpty)
                return lhs;
            if (lhs.IsEmpty)
                return rhs;

            int rowStart = Math.Min(lhs.RowStart, rhs.RowStart);
            int columnStart = Math.Min(lhs.ColumnStart, rhs.ColumnStart);
            int rowEnd = Math.Max(lhs.RowStart + lhs.RowCount, rhs.RowStart + rhs.RowCount);
            int columnEnd = Math.Max(lhs.ColumnStart + lhs.ColumnCount, rhs.ColumnStart + rhs.ColumnCount);
            return new RowColumnRange(rowStart, columnStart, rowEnd - rowStart, columnEnd - columnStart);
        }

        /// <summary>
        /// Returns the cell at the reference point of the range: the first cell right of the range (TopRight)
        /// or the first cell below it (BottomLeft)
        /// </summary>
        /// <param name="referencePoint">The reference point</param>
        /// <returns>The cell</returns>
        internal RowColumnIndex GetReferencePoint(SimDataMappingReferencePoint referencePoint)
        {
            if (referencePoint == SimDataMappingReferencePoint.TopRight)
                return new RowColumnIndex(this.RowStart, this.ColumnStart + this.ColumnCount);
            else
                return new RowColumnIndex(this.RowStart + this.RowCount, this.ColumnStart);
        }
    }
}
