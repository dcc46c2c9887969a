using SIMULTAN.Data.MultiValues;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The result of executing mapping rules: the values of the cells of each sheet, and the warnings
    /// </summary>
    public class SimMappedData
    {
        #region Properties

        /// <summary>
        /// The cell values by sheet name and cell
        /// </summary>
        public Dictionary<string, Dictionary<RowColumnIndex, object>> Data { get; } = new Dictionary<string, Dictionary<RowColumnIndex, object>>();

        /// <summary>
        /// The warnings raised while the data was mapped
        /// </summary>
        public List<SimDataMappingWarning> Warnings { get; } = new List<SimDataMappingWarning>();

        #endregion

        /// <summary>
        /// Stores a value in a cell. When the cell holds a value already, it is replaced and a
        /// <see cref="SimDataMappingWarningType.DataWasOverriden"/> warning is added
        /// </summary>
        /// <param name="sheetName">The sheet</param>
        /// <param name="index">The cell</param>
        /// <param name="value">The value</param>
        /// <param name="rule">The rule writing the value</param>
        internal void AddData(string sheetName, RowColumnIndex index, object value, ISimDataMappingRuleBase rule)
        {
            if (!this.Data.TryGetValue(sheetName, out var sheet))
            {
                sheet = new Dictionary<RowColumnIndex, object>();
                this.Data.Add(sheetName, sheet);
            }

            if (sheet.ContainsKey(index))
                this.Warnings.Add(new SimDataMappingWarning(SimDataMappingWarningType.DataWasOverriden, rule, sheetName, index));

            sheet[index] = value;
        }

        /// <summary>
        /// Converts the data of a sheet into a table that starts at cell A1 and reaches to the last written cell.
        /// Columns are named like Excel columns (A, B, ...), rows by their number (1, 2, ...), unwritten cells are null
        /// </summary>
        /// <param name="sheetName">The sheet</param>
        /// <param name="table">When not null, the data of this table is replaced and the table is returned</param>
        /// <returns>The table holding the data of the sheet</returns>
        public SimMultiValueBigTable ConvertToTable(string sheetName, SimMultiValueBigTable table = null)
        {
            if (!this.Data.TryGetValue(sheetName, out var sheet))
                throw new ArgumentException("No data has been mapped to this sheet", nameof(sheetName));

            int rowCount = sheet.Keys.Max(x => x.Row) + 1;
            int columnCount = sheet.Keys.Max(x => x.Column) + 1;

            var rows = new List<List<object>>(rowCount);
            for (int r = 0; r < rowCount; r++)
            {
                var row = new List<object>(columnCount);
                for (int c = 0; c < columnCount; c++)
                {
                    sheet.TryGetValue(new RowColumnIndex(r, c), out var value);
                    row.Add(value);
                }
                rows.Add(row);
            }

            var columnHeaders = Enumerable.Range(0, columnCount).Select(x => new SimMultiValueBigTableHeader(ToExcelColumn(x), string.Empty)).ToList();
            var rowHeaders = Enumerable.Range(0, rowCount).Select(x => new SimMultiValueBigTableHeader((x + 1).ToString(), string.Empty)).ToList();

            if (table == null)
                table = new SimMultiValueBigTable(sheetName, string.Empty, string.Empty, columnHeaders, rowHeaders, rows, true);
            else
                table.ReplaceData(columnHeaders, rowHeaders, rows, true);

            return table;
        }

        /// <summary>
        /// Returns the Excel name of a zero-based column (0 = A, 25 = Z, 26 = AA)
        /// </summary>
        /// <param name="column">The zero-based column</param>
        /// <returns>The column name</returns>
        public static string ToExcelColumn(int column)
        {
            string name = string.Empty;
            int current = column + 1;
            while (current > 0)
            {
                int remainder = (current - 1) % 26;
                name = (char)('A' + remainder) + name;
                current = (current - 1) / 26;
            }
            return name;
        }
    }
}
