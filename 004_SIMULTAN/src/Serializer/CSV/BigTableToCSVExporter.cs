using SIMULTAN.Data.MultiValues;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace SIMULTAN.Serializer.CSV
{
    /// <summary>
    /// Writes a <see cref="SimMultiValueBigTable"/> into a CSV file in the layout <see cref="CSVToValueFieldImporter"/> reads
    /// </summary>
    public static class BigTableToCSVExporter
    {
        /// <summary>
        /// Writes the table into a CSV file (UTF-8). Cells containing the delimiter, a double quote or a line break
        /// are enclosed in double quotes
        /// </summary>
        /// <param name="table">The table</param>
        /// <param name="path">The path of the file, an existing file is overwritten</param>
        /// <param name="delimiter">The text between two cells of a line</param>
        /// <param name="decimalSeparator">The decimal separator of the numbers</param>
        /// <param name="numberFormat">The .NET format of the numbers (e.g., "F3"); when empty, numbers are written with all their digits</param>
        /// <param name="columnHeaders">When True, the first line holds the column names</param>
        /// <param name="rowHeaders">When True, the first cell of each line holds the row name</param>
        /// <param name="columnUnits">When True, a line with the column units follows the column names</param>
        /// <param name="rowUnits">When True, a cell with the row unit follows the row name</param>
        public static void ExportToCSV(SimMultiValueBigTable table, string path, string delimiter, string decimalSeparator, string numberFormat,
            bool columnHeaders, bool rowHeaders, bool columnUnits, bool rowUnits)
        {
            if (table == null)
                throw new ArgumentNullException(nameof(table));
            if (string.IsNullOrEmpty(delimiter))
                throw new ArgumentException("The delimiter must not be empty", nameof(delimiter));
            if (string.IsNullOrEmpty(decimalSeparator))
                throw new ArgumentException("The decimal separator must not be empty", nameof(decimalSeparator));

            var numberFormatInfo = new NumberFormatInfo { NumberDecimalSeparator = decimalSeparator, NegativeSign = "-" };
            if (string.IsNullOrEmpty(numberFormat))
                numberFormat = "R";

            int headerCells = (rowHeaders ? 1 : 0) + (rowUnits ? 1 : 0);

            using (var writer = new StreamWriter(path, false, new UTF8Encoding(false)))
            {
                if (columnHeaders)
                    WriteLine(writer, delimiter, Enumerable.Repeat(string.Empty, headerCells).Concat(table.ColumnHeaders.Select(x => x.Name)));
                if (columnUnits)
                    WriteLine(writer, delimiter, Enumerable.Repeat(string.Empty, headerCells).Concat(table.ColumnHeaders.Select(x => x.Unit)));

                for (int r = 0; r < table.RowHeaders.Count; r++)
                {
                    var cells = new List<string>(headerCells + table.ColumnHeaders.Count);
                    if (rowHeaders)
                        cells.Add(table.RowHeaders[r].Name);
                    if (rowUnits)
                        cells.Add(table.RowHeaders[r].Unit);

                    for (int c = 0; c < table.ColumnHeaders.Count; c++)
                    {
                        switch (table[r, c])
                        {
                            case double d:
                                cells.Add(d.ToString(numberFormat, numberFormatInfo));
                                break;
                            case null:
                                cells.Add(string.Empty);
                                break;
                            case IFormattable f:
                                cells.Add(f.ToString(null, CultureInfo.InvariantCulture));
                                break;
                            case object o:
                                cells.Add(o.ToString());
                                break;
                        }
                    }
                    WriteLine(writer, delimiter, cells);
                }
            }
        }

        private static void WriteLine(StreamWriter writer, string delimiter, IEnumerable<string> cells)
        {
            writer.WriteLine(string.Join(delimiter, cells.Select(x => Escape(x ?? string.Empty, delimiter))));
        }

        private static string Escape(string cell, string delimiter)
        {
            if (cell.Contains(delimiter) || cell.Contains("\"") || cell.Contains("\n") || cell.Contains("\r"))
                return "\"" + cell.Replace("\"", "\"\"") + "\"";
            return cell;
        }
    }
}
