using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SIMULTAN.Data.MultiValues
{
    /// <summary>
    /// A table of values with a header (name and unit) for each row and each column.
    /// Cells hold numbers, texts or booleans. <see cref="SimMultiValue.UnitX"/> describes the columns,
    /// <see cref="SimMultiValue.UnitY"/> the rows
    /// </summary>
    public class SimMultiValueBigTable : SimMultiValue
    {
        #region Properties

        /// <inheritdoc />
        public override SimMultiValueType MVType => SimMultiValueType.BigTable;

        /// <summary>
        /// The headers of the columns
        /// </summary>
        public ReadOnlyObservableCollection<SimMultiValueBigTableHeader> ColumnHeaders { get; }
        private ObservableCollection<SimMultiValueBigTableHeader> columnHeaders;

        /// <summary>
        /// The headers of the rows
        /// </summary>
        public ReadOnlyObservableCollection<SimMultiValueBigTableHeader> RowHeaders { get; }
        private ObservableCollection<SimMultiValueBigTableHeader> rowHeaders;

        /// <summary>
        /// The values, one list per row, each with one entry per column
        /// </summary>
        private List<List<object>> values;

        /// <summary>
        /// Gets or sets the value of a cell
        /// </summary>
        /// <param name="row">The zero-based row index</param>
        /// <param name="column">The zero-based column index</param>
        /// <returns>The value of the cell</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when the row or the column does not exist</exception>
        public object this[int row, int column]
        {
            get
            {
                CheckIndex(row, column);
                return values[row][column];
            }
            set
            {
                CheckIndex(row, column);
                if (!Equals(values[row][column], value))
                {
                    values[row][column] = value;
                    NotifyValueChanged();
                }
            }
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimMultiValueBigTable class with numbers
        /// </summary>
        /// <param name="name">The name of the table</param>
        /// <param name="unitX">The unit (description) of the columns</param>
        /// <param name="unitY">The unit (description) of the rows</param>
        /// <param name="columnHeaders">The headers of the columns</param>
        /// <param name="rowHeaders">The headers of the rows</param>
        /// <param name="values">The values, one list per row with one value per column</param>
        /// <param name="checkDimensions">When True, the number of rows and the length of each row have to match the headers.
        /// When False, missing cells are left empty (null) and surplus values are dropped</param>
        public SimMultiValueBigTable(string name, string unitX, string unitY,
            IEnumerable<SimMultiValueBigTableHeader> columnHeaders, IEnumerable<SimMultiValueBigTableHeader> rowHeaders,
            IEnumerable<IEnumerable<double>> values, bool checkDimensions = true)
            : this(name, unitX, unitY, columnHeaders, rowHeaders, ToObjects(values), checkDimensions) { }

        /// <summary>
        /// Initializes a new instance of the SimMultiValueBigTable class with values of any cell type
        /// </summary>
        /// <param name="name">The name of the table</param>
        /// <param name="unitX">The unit (description) of the columns</param>
        /// <param name="unitY">The unit (description) of the rows</param>
        /// <param name="columnHeaders">The headers of the columns</param>
        /// <param name="rowHeaders">The headers of the rows</param>
        /// <param name="values">The values, one list per row with one value per column</param>
        /// <param name="checkDimensions">When True, the number of rows and the length of each row have to match the headers.
        /// When False, missing cells are left empty (null) and surplus values are dropped</param>
        public SimMultiValueBigTable(string name, string unitX, string unitY,
            IEnumerable<SimMultiValueBigTableHeader> columnHeaders, IEnumerable<SimMultiValueBigTableHeader> rowHeaders,
            IEnumerable<IEnumerable<object>> values, bool checkDimensions = true)
            : base(name, unitX, unitY, string.Empty)
        {
            this.columnHeaders = new ObservableCollection<SimMultiValueBigTableHeader>();
            this.rowHeaders = new ObservableCollection<SimMultiValueBigTableHeader>();
            this.ColumnHeaders = new ReadOnlyObservableCollection<SimMultiValueBigTableHeader>(this.columnHeaders);
            this.RowHeaders = new ReadOnlyObservableCollection<SimMultiValueBigTableHeader>(this.rowHeaders);

            SetData(columnHeaders, rowHeaders, values, checkDimensions);
        }

        #endregion

        #region Data

        /// <summary>
        /// Replaces headers and values of the table with numbers
        /// </summary>
        /// <param name="columnHeaders">The new column headers</param>
        /// <param name="rowHeaders">The new row headers</param>
        /// <param name="values">The new values, one list per row with one value per column</param>
        /// <param name="checkDimensions">When True, the number of rows and the length of each row have to match the headers.
        /// When False, missing cells are left empty (null) and surplus values are dropped</param>
        public void ReplaceData(IEnumerable<SimMultiValueBigTableHeader> columnHeaders, IEnumerable<SimMultiValueBigTableHeader> rowHeaders,
            IEnumerable<IEnumerable<double>> values, bool checkDimensions = true)
        {
            ReplaceData(columnHeaders, rowHeaders, ToObjects(values), checkDimensions);
        }

        /// <summary>
        /// Replaces headers and values of the table with values of any cell type
        /// </summary>
        /// <param name="columnHeaders">The new column headers</param>
        /// <param name="rowHeaders">The new row headers</param>
        /// <param name="values">The new values, one list per row with one value per column</param>
        /// <param name="checkDimensions">When True, the number of rows and the length of each row have to match the headers.
        /// When False, missing cells are left empty (null) and surplus values are dropped</param>
        public void ReplaceData(IEnumerable<SimMultiValueBigTableHeader> columnHeaders, IEnumerable<SimMultiValueBigTableHeader> rowHeaders,
            IEnumerable<IEnumerable<object>> values, bool checkDimensions = true)
        {
            SetData(columnHeaders, rowHeaders, values, checkDimensions);
            NotifyValueChanged();
        }

        /// <summary>
        /// Changes the number of rows and columns. Rows and columns are added or removed at the end;
        /// new headers have an empty name and unit, new cells hold 0.0
        /// </summary>
        /// <param name="rowCount">The new number of rows</param>
        /// <param name="columnCount">The new number of columns</param>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when a count is smaller than one</exception>
        public void Resize(int rowCount, int columnCount)
        {
            if (rowCount < 1)
                throw new ArgumentOutOfRangeException(nameof(rowCount));
            if (columnCount < 1)
                throw new ArgumentOutOfRangeException(nameof(columnCount));

            while (rowHeaders.Count > rowCount)
            {
                rowHeaders.RemoveAt(rowHeaders.Count - 1);
                values.RemoveAt(values.Count - 1);
            }
            while (columnHeaders.Count > columnCount)
            {
                columnHeaders.RemoveAt(columnHeaders.Count - 1);
                foreach (var row in values)
                    row.RemoveAt(row.Count - 1);
            }
            while (columnHeaders.Count < columnCount)
            {
                columnHeaders.Add(new SimMultiValueBigTableHeader(string.Empty, string.Empty));
                foreach (var row in values)
                    row.Add(0.0);
            }
            while (rowHeaders.Count < rowCount)
            {
                rowHeaders.Add(new SimMultiValueBigTableHeader(string.Empty, string.Empty));
                values.Add(Enumerable.Repeat((object)0.0, columnCount).ToList());
            }

            NotifyValueChanged();
        }

        private void SetData(IEnumerable<SimMultiValueBigTableHeader> columnHeaders, IEnumerable<SimMultiValueBigTableHeader> rowHeaders,
            IEnumerable<IEnumerable<object>> values, bool checkDimensions)
        {
            if (columnHeaders == null)
                throw new ArgumentNullException(nameof(columnHeaders));
            if (rowHeaders == null)
                throw new ArgumentNullException(nameof(rowHeaders));
            if (values == null)
                throw new ArgumentNullException(nameof(values));

            var newColumnHeaders = columnHeaders.ToList();
            var newRowHeaders = rowHeaders.ToList();
            var newValues = values.Select(x => x.ToList()).ToList();

            if (checkDimensions)
            {
                if (newValues.Count != newRowHeaders.Count)
                    throw new ArgumentException("The number of value rows does not match the number of row headers", nameof(values));
                if (newValues.Any(x => x.Count != newColumnHeaders.Count))
                    throw new ArgumentException("The number of values in a row does not match the number of column headers", nameof(values));
            }
            else
            {
                if (newValues.Count > newRowHeaders.Count)
                    newValues.RemoveRange(newRowHeaders.Count, newValues.Count - newRowHeaders.Count);
                while (newValues.Count < newRowHeaders.Count)
                    newValues.Add(new List<object>());
                foreach (var row in newValues)
                {
                    if (row.Count > newColumnHeaders.Count)
                        row.RemoveRange(newColumnHeaders.Count, row.Count - newColumnHeaders.Count);
                    while (row.Count < newColumnHeaders.Count)
                        row.Add(null);
                }
            }

            this.columnHeaders.Clear();
            newColumnHeaders.ForEach(x => this.columnHeaders.Add(x));
            this.rowHeaders.Clear();
            newRowHeaders.ForEach(x => this.rowHeaders.Add(x));
            this.values = newValues;
        }

        private void CheckIndex(int row, int column)
        {
            if (row < 0 || row >= rowHeaders.Count)
                throw new ArgumentOutOfRangeException(nameof(row));
            if (column < 0 || column >= columnHeaders.Count)
                throw new ArgumentOutOfRangeException(nameof(column));
        }

        private static IEnumerable<IEnumerable<object>> ToObjects(IEnumerable<IEnumerable<double>> values)
        {
            if (values == null)
                throw new ArgumentNullException(nameof(values));
            return values.Select(row => row.Select(x => (object)x));
        }

        #endregion

        #region SimMultiValue

        /// <inheritdoc />
        public override SimMultiValue Clone()
        {
            return new SimMultiValueBigTable(this.Name, this.UnitX, this.UnitY,
                this.columnHeaders.Select(x => x.Clone()), this.rowHeaders.Select(x => x.Clone()), this.values);
        }

        /// <inheritdoc />
        public override SimMultiValueParameterSource CreateNewPointer()
        {
            return new SimMultiValueBigTableParameterSource(this, 0, 0);
        }

        /// <inheritdoc />
        public override SimMultiValueParameterSource CreateNewPointer(SimMultiValueParameterSource source)
        {
            if (source is SimMultiValueBigTableParameterSource tableSource)
                return new SimMultiValueBigTableParameterSource(this, tableSource.Row, tableSource.Column);
            return CreateNewPointer();
        }

        #endregion
    }
}
