using SIMULTAN.Data.MultiValues;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.UI.Controls.MultiValueControls
{
    /// <summary>
    /// Gives the row headers (axis 0) or column headers (axis 1) of a <see cref="SimMultiValueBigTable"/> to a virtualizing
    /// table of one column (row headers) or one row (column headers), and inserts rows or columns
    /// </summary>
    public class MultiValueBigTableHeaderDataProvider : MultiValueBigTableDataProvider
    {
        /// <summary>
        /// 0 for the row headers, 1 for the column headers
        /// </summary>
        public int Axis { get; }

        /// <summary>
        /// Creates a new <see cref="MultiValueBigTableHeaderDataProvider"/>
        /// </summary>
        /// <param name="table">The table</param>
        /// <param name="axis">0 for the row headers, 1 for the column headers</param>
        /// <param name="pageSize">The number of headers by which the table control scrolls at most in one step</param>
        public MultiValueBigTableHeaderDataProvider(SimMultiValueBigTable table, int axis, int pageSize) : base(table, pageSize)
        {
            this.Axis = axis;
        }

        /// <summary>
        /// The number of headers along <see cref="Axis"/>; 1 across it
        /// </summary>
        /// <param name="dimension">0 for the rows, 1 for the columns</param>
        /// <returns>The number of headers or 1</returns>
        public override int Count(int dimension)
        {
            if (dimension != this.Axis)
                return 1;
            return base.Count(dimension);
        }

        /// <summary>
        /// Returns the header at the position along <see cref="Axis"/>
        /// </summary>
        /// <param name="row">The row (the header index for the row headers)</param>
        /// <param name="column">The column (the header index for the column headers)</param>
        /// <returns>The header</returns>
        public override object RequestElementAt(int row, int column)
        {
            return this.Axis == 0 ? this.Table.RowHeaders[row] : this.Table.ColumnHeaders[column];
        }

        /// <inheritdoc />
        public override void ReleaseElementAt(int row, int column)
        {
        }

        /// <summary>
        /// Inserts empty rows (axis 0) or columns (axis 1) with cells of 0.0
        /// </summary>
        /// <param name="axis">0 to insert rows, 1 to insert columns</param>
        /// <param name="index">The index of the first new row or column</param>
        /// <param name="count">The number of rows or columns</param>
        public void InsertAxis(int axis, int index, int count)
        {
            var columnHeaders = this.Table.ColumnHeaders.ToList();
            var rowHeaders = this.Table.RowHeaders.ToList();
            var values = Enumerable.Range(0, rowHeaders.Count)
                .Select(r => Enumerable.Range(0, columnHeaders.Count).Select(c => this.Table[r, c]).ToList()).ToList();

            for (int i = 0; i < count; i++)
            {
                if (axis == 0)
                {
                    rowHeaders.Insert(index, new SimMultiValueBigTableHeader(string.Empty, string.Empty));
                    values.Insert(index, Enumerable.Repeat<object>(0.0, columnHeaders.Count).ToList());
                }
                else
                {
                    columnHeaders.Insert(index, new SimMultiValueBigTableHeader(string.Empty, string.Empty));
                    values.ForEach(row => row.Insert(index, 0.0));
                }
            }

            this.Table.ReplaceData(columnHeaders, rowHeaders, values.Select(x => (IEnumerable<object>)x));
            NotifyCountInvalidated();
        }
    }
}
