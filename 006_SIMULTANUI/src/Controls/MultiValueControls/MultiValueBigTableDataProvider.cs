using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI.Controls.VirtualizingTable;
using System;
using System.ComponentModel;

namespace SIMULTAN.UI.Controls.MultiValueControls
{
    /// <summary>
    /// A cell of a <see cref="SimMultiValueBigTable"/> as the table control shows it: reads and writes the table's value
    /// </summary>
    public class MultiValueBigTableCell : INotifyPropertyChanged
    {
        private SimMultiValueBigTable table;

        /// <summary>
        /// The row of the cell
        /// </summary>
        public int Row { get; }
        /// <summary>
        /// The column of the cell
        /// </summary>
        public int Column { get; }

        /// <summary>
        /// The value of the cell
        /// </summary>
        public object Value
        {
            get { return this.table[this.Row, this.Column]; }
            set { this.table[this.Row, this.Column] = value; }
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Creates a new <see cref="MultiValueBigTableCell"/>
        /// </summary>
        /// <param name="table">The table</param>
        /// <param name="row">The row of the cell</param>
        /// <param name="column">The column of the cell</param>
        public MultiValueBigTableCell(SimMultiValueBigTable table, int row, int column)
        {
            this.table = table;
            this.Row = row;
            this.Column = column;
        }

        /// <summary>
        /// Reads the value anew
        /// </summary>
        internal void Refresh()
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
        }
    }

    /// <summary>
    /// Gives the cells of a <see cref="SimMultiValueBigTable"/> to a <see cref="VirtualizingTable.VirtualizingTable"/>. While
    /// loaded it follows the table's changes
    /// </summary>
    public class MultiValueBigTableDataProvider : IVirtualizingTableDataProvider
    {
        #region Properties

        /// <summary>
        /// The table
        /// </summary>
        protected SimMultiValueBigTable Table { get; }

        /// <summary>
        /// The number of rows or columns by which the table control scrolls at most in one step
        /// </summary>
        protected int PageSize { get; }

        /// <inheritdoc />
        public VirtualizingTable.VirtualizingTable Control { get; set; }

        #endregion

        /// <inheritdoc />
        public event EventHandler CountInvalidated;

        private System.Collections.Generic.Dictionary<(int, int), MultiValueBigTableCell> cells =
            new System.Collections.Generic.Dictionary<(int, int), MultiValueBigTableCell>();
        private bool isLoaded = false;

        /// <summary>
        /// Creates a new <see cref="MultiValueBigTableDataProvider"/>
        /// </summary>
        /// <param name="table">The table</param>
        /// <param name="pageSize">The number of rows or columns by which the table control scrolls at most in one step</param>
        public MultiValueBigTableDataProvider(SimMultiValueBigTable table, int pageSize)
        {
            this.Table = table;
            this.PageSize = pageSize;
        }

        #region Loading

        /// <summary>
        /// Starts following the table's changes
        /// </summary>
        public void Load()
        {
            if (!this.isLoaded)
            {
                this.Table.ValueChanged += Table_ValueChanged;
                this.isLoaded = true;
            }
        }

        /// <summary>
        /// Stops following the table's changes
        /// </summary>
        public void Unload()
        {
            if (this.isLoaded)
            {
                this.Table.ValueChanged -= Table_ValueChanged;
                this.isLoaded = false;
            }
        }

        private void Table_ValueChanged(object sender, EventArgs e)
        {
            foreach (var cell in this.cells.Values)
            {
                if (cell.Row < this.Table.RowHeaders.Count && cell.Column < this.Table.ColumnHeaders.Count)
                    cell.Refresh();
            }
            NotifyCountInvalidated();
        }

        /// <summary>
        /// Raises <see cref="CountInvalidated"/>
        /// </summary>
        protected void NotifyCountInvalidated()
        {
            this.CountInvalidated?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region IVirtualizingTableDataProvider

        /// <inheritdoc />
        public virtual int Count(int dimension)
        {
            return dimension == 0 ? this.Table.RowHeaders.Count : this.Table.ColumnHeaders.Count;
        }

        /// <inheritdoc />
        public virtual object RequestElementAt(int row, int column)
        {
            var cell = new MultiValueBigTableCell(this.Table, row, column);
            this.cells[(row, column)] = cell;
            return cell;
        }

        /// <inheritdoc />
        public virtual void ReleaseElementAt(int row, int column)
        {
            this.cells.Remove((row, column));
        }

        #endregion
    }
}
