using ClosedXML.Excel;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;

namespace SIMULTAN.Excel
{
    /// <summary>
    /// Imports <see cref="SimMultiValueBigTable"/>s from a worksheet of an Excel workbook.
    /// The first row of the sheet holds the column names, the second row the column units, the following rows the values.
    /// The table is named after the file
    /// </summary>
    public class ExcelStandardImporter
    {
        /// <summary>
        /// Imports a table whose rows have no names in the sheet; the row names are created from <paramref name="rowNameFormat"/>
        /// </summary>
        /// <param name="file">The workbook</param>
        /// <param name="collection">The collection the new table is added to</param>
        /// <param name="unitX">The unit (description) of the columns of the table</param>
        /// <param name="unitY">The unit (description) of the rows of the table</param>
        /// <param name="rowNameFormat">Format of the row names, {0} is the 1-based row number</param>
        /// <param name="rowUnit">The unit of all rows</param>
        /// <param name="sheetIndex">The zero-based index of the worksheet</param>
        /// <returns>The new table</returns>
        /// <exception cref="FileInUseException">Thrown when the file can not be opened because another program uses it</exception>
        public SimMultiValueBigTable ImportBigTableFromFile(FileInfo file, SimMultiValueCollection collection,
            string unitX, string unitY, string rowNameFormat, string rowUnit, int sheetIndex)
        {
            return Import(file, collection, unitX, unitY, rowNameFormat, rowUnit, sheetIndex, false);
        }

        /// <summary>
        /// Imports a table whose rows have their names in the first column of the sheet
        /// </summary>
        /// <param name="file">The workbook</param>
        /// <param name="collection">The collection the new table is added to</param>
        /// <param name="unitX">The unit (description) of the columns of the table</param>
        /// <param name="unitY">The unit (description) of the rows of the table</param>
        /// <param name="rowUnit">The unit of all rows</param>
        /// <param name="sheetIndex">The zero-based index of the worksheet</param>
        /// <returns>The new table</returns>
        /// <exception cref="FileInUseException">Thrown when the file can not be opened because another program uses it</exception>
        public SimMultiValueBigTable ImportBigTableWNamesFromFile(FileInfo file, SimMultiValueCollection collection,
            string unitX, string unitY, string rowUnit, int sheetIndex)
        {
            return Import(file, collection, unitX, unitY, null, rowUnit, sheetIndex, true);
        }

        private static SimMultiValueBigTable Import(FileInfo file, SimMultiValueCollection collection,
            string unitX, string unitY, string rowNameFormat, string rowUnit, int sheetIndex, bool hasRowNames)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (collection == null)
                throw new ArgumentNullException(nameof(collection));

            FileStream stream;
            try
            {
                stream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }
            catch (IOException e) when (!(e is FileNotFoundException || e is DirectoryNotFoundException))
            {
                throw new FileInUseException(file, e);
            }

            SimMultiValueBigTable table;
            using (stream)
            using (var workbook = new XLWorkbook(stream))
            {
                if (sheetIndex < 0 || sheetIndex >= workbook.Worksheets.Count)
                    throw new ArgumentOutOfRangeException(nameof(sheetIndex));

                var sheet = workbook.Worksheet(sheetIndex + 1);
                var lastCell = sheet.LastCellUsed();
                int lastRow = lastCell != null ? sheet.LastRowUsed().RowNumber() : 0;
                int lastColumn = lastCell != null ? sheet.LastColumnUsed().ColumnNumber() : 0;
                int firstValueColumn = hasRowNames ? 2 : 1;

                if (lastRow < 3 || lastColumn < firstValueColumn)
                    throw new ArgumentException("The worksheet contains no values below the column names and units");

                var columnHeaders = new List<SimMultiValueBigTableHeader>();
                for (int c = firstValueColumn; c <= lastColumn; c++)
                    columnHeaders.Add(new SimMultiValueBigTableHeader(sheet.Cell(1, c).GetFormattedString(), sheet.Cell(2, c).GetFormattedString()));

                var rowHeaders = new List<SimMultiValueBigTableHeader>();
                var values = new List<List<object>>();
                for (int r = 3; r <= lastRow; r++)
                {
                    string name = hasRowNames ? sheet.Cell(r, 1).GetFormattedString() : string.Format(rowNameFormat, r - 2);
                    rowHeaders.Add(new SimMultiValueBigTableHeader(name, rowUnit));

                    var row = new List<object>();
                    for (int c = firstValueColumn; c <= lastColumn; c++)
                    {
                        var cell = sheet.Cell(r, c);
                        switch (cell.DataType)
                        {
                            case XLDataType.Number: row.Add(cell.GetDouble()); break;
                            case XLDataType.Boolean: row.Add(cell.GetBoolean()); break;
                            case XLDataType.Blank: row.Add(null); break;
                            default: row.Add(cell.GetFormattedString()); break;
                        }
                    }
                    values.Add(row);
                }

                table = new SimMultiValueBigTable(Path.GetFileNameWithoutExtension(file.Name), unitX, unitY, columnHeaders, rowHeaders, values);
            }

            collection.Add(table);
            return table;
        }
    }
}
