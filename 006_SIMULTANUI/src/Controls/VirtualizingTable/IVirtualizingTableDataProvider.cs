using System;

namespace SIMULTAN.UI.Controls.VirtualizingTable
{
    /// <summary>
    /// Gives the cells of a <see cref="VirtualizingTable"/>: the table asks only for the cells in view and releases
    /// them when they scroll out of view
    /// </summary>
    public interface IVirtualizingTableDataProvider
    {
        /// <summary>
        /// The table that shows the cells. Set by the table
        /// </summary>
        VirtualizingTable Control { get; set; }

        /// <summary>
        /// The number of cells in a dimension
        /// </summary>
        /// <param name="dimension">0 for the rows, 1 for the columns</param>
        /// <returns>The number of rows or columns</returns>
        int Count(int dimension);

        /// <summary>
        /// Returns the content of a cell that comes into view
        /// </summary>
        /// <param name="row">The row of the cell</param>
        /// <param name="column">The column of the cell</param>
        /// <returns>The content of the cell</returns>
        object RequestElementAt(int row, int column);

        /// <summary>
        /// Tells that a cell went out of view, so its content can be released
        /// </summary>
        /// <param name="row">The row of the cell</param>
        /// <param name="column">The column of the cell</param>
        void ReleaseElementAt(int row, int column);

        /// <summary>
        /// Raised when the number of rows or columns changed
        /// </summary>
        event EventHandler CountInvalidated;
    }
}
