using System;

namespace SIMULTAN.UI.Controls.VirtualizingTable
{
    /// <summary>
    /// Event arguments for a change of the focused cell of a table
    /// </summary>
    public class FocusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The row of the newly focused cell
        /// </summary>
        public int FocusedRow { get; }

        /// <summary>
        /// The column of the newly focused cell
        /// </summary>
        public int FocusedColumn { get; }

        /// <summary>
        /// Creates new event arguments
        /// </summary>
        /// <param name="focusedRow">The row of the newly focused cell</param>
        /// <param name="focusedColumn">The column of the newly focused cell</param>
        public FocusChangedEventArgs(int focusedRow, int focusedColumn)
        {
            this.FocusedRow = focusedRow;
            this.FocusedColumn = focusedColumn;
        }
    }
}
