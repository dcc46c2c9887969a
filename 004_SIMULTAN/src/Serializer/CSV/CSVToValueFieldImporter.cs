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
    /// Reads CSV files into <see cref="SimMultiValueBigTable"/>s.
    /// A cell may be enclosed in double quotes (a double quote inside is written twice); then it may contain the delimiter
    /// </summary>
    public static class CSVToValueFieldImporter
    {
        /// <summary>
        /// Reads a CSV file into a new table and adds it to a collection
        /// </summary>
        /// <param name="collection">The collection the table is added to</param>
        /// <param name="file">The CSV file</param>
        /// <param name="settings">The layout of the file. <see cref="CSVToValueFieldImporterSettings.Name"/> becomes the table name</param>
        /// <param name="unitX">The unit (description) of the columns of the table</param>
        /// <param name="unitY">The unit (description) of the rows of the table</param>
        /// <param name="rowNameFormat">Format of the row names when the file has none, {0} is the 1-based row number</param>
        /// <param name="rowUnit">The unit of the rows when the file has none</param>
        /// <param name="columnNameFormat">Format of the column names when the file has none, {0} is the 1-based column number</param>
        /// <param name="columnUnit">The unit of the columns when the file has none</param>
        /// <param name="encoding">The text encoding of the file. When null, UTF-8 is assumed unless the file starts with a byte order mark</param>
        /// <returns>The created table</returns>
        /// <exception cref="CSVImportException">Thrown when the file does not fit the settings</exception>
        public static SimMultiValueBigTable Import(SimMultiValueCollection collection, FileInfo file, CSVToValueFieldImporterSettings settings,
            string unitX, string unitY, string rowNameFormat, string rowUnit, string columnNameFormat, string columnUnit, Encoding encoding)
        {
            if (collection == null)
                throw new ArgumentNullException(nameof(collection));

            var components = ReadComponents(file, settings, rowNameFormat, rowUnit, columnNameFormat, columnUnit, encoding);
            var table = new SimMultiValueBigTable(settings.Name, unitX, unitY, components.ColumnHeaders, components.RowHeaders, components.Values);
            collection.Add(table);
            return table;
        }

        /// <summary>
        /// Reads headers and values of a CSV file
        /// </summary>
        /// <param name="file">The CSV file (UTF-8 unless it starts with a byte order mark)</param>
        /// <param name="settings">The layout of the file</param>
        /// <param name="rowNameFormat">Format of the row names when the file has none, {0} is the 1-based row number</param>
        /// <param name="rowUnit">The unit of the rows when the file has none</param>
        /// <param name="columnNameFormat">Format of the column names when the file has none, {0} is the 1-based column number</param>
        /// <param name="columnUnit">The unit of the columns when the file has none</param>
        /// <returns>The headers and values</returns>
        /// <exception cref="CSVImportException">Thrown when the file does not fit the settings</exception>
        public static MultiValueBigTableComponents ConvertCsvToMultiValueBigTableComponents(FileInfo file, CSVToValueFieldImporterSettings settings,
            string rowNameFormat, string rowUnit, string columnNameFormat, string columnUnit)
        {
            return ReadComponents(file, settings, rowNameFormat, rowUnit, columnNameFormat, columnUnit, null);
        }

        private static MultiValueBigTableComponents ReadComponents(FileInfo file, CSVToValueFieldImporterSettings settings,
            string rowNameFormat, string rowUnit, string columnNameFormat, string columnUnit, Encoding encoding)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            string delimiter = string.IsNullOrEmpty(settings.Delimiter) ? "," : settings.Delimiter;
            var numberFormat = new NumberFormatInfo
            {
                NumberDecimalSeparator = string.IsNullOrEmpty(settings.DecimalSeparator) ? "." : settings.DecimalSeparator,
            };

            List<string> lines;
            using (var reader = new StreamReader(file.FullName, encoding ?? Encoding.UTF8, true))
            {
                lines = new List<string>();
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length > 0)
                        lines.Add(line);
                }
            }
            if (lines.Count == 0)
                throw new CSVImportException(CSVImportExceptionReason.EmptyCsv, file.Name);

            var cells = lines.Select(x => SplitLine(x, delimiter)).ToList();

            int headerLines = (settings.HasColumnHeaders ? 1 : 0) + (settings.HasColumnUnits ? 1 : 0);
            int headerCells = (settings.HasRowHeaders ? 1 : 0) + (settings.HasRowUnits ? 1 : 0);

            if (cells.Count <= headerLines)
                throw new CSVImportException(CSVImportExceptionReason.NotEnoughRows, headerLines + 1);

            int columnCount = cells[0].Count;
            for (int i = 1; i < cells.Count; i++)
            {
                if (cells[i].Count != columnCount)
                    throw new CSVImportException(CSVImportExceptionReason.ColumnCountMissmatch, i + 1, columnCount, cells[i].Count);
            }
            if (columnCount <= headerCells)
                throw new CSVImportException(CSVImportExceptionReason.NotEnoughColumns, headerCells + 1);

            int valueColumns = columnCount - headerCells;
            int valueRows = cells.Count - headerLines;

            //Column headers
            var columnHeaders = new List<SimMultiValueBigTableHeader>(valueColumns);
            for (int c = 0; c < valueColumns; c++)
            {
                int line = 0;
                string name = settings.HasColumnHeaders ? cells[line++][headerCells + c] : string.Format(columnNameFormat, c + 1);
                string unit = settings.HasColumnUnits ? cells[line][headerCells + c] : columnUnit;
                columnHeaders.Add(new SimMultiValueBigTableHeader(name, unit));
            }

            //Rows
            var rowHeaders = new List<SimMultiValueBigTableHeader>(valueRows);
            var values = new List<List<double>>(valueRows);
            for (int r = 0; r < valueRows; r++)
            {
                var lineCells = cells[headerLines + r];

                int cell = 0;
                string name = settings.HasRowHeaders ? lineCells[cell++] : string.Format(rowNameFormat, r + 1);
                string unit = settings.HasRowUnits ? lineCells[cell] : rowUnit;
                rowHeaders.Add(new SimMultiValueBigTableHeader(name, unit));

                var row = new List<double>(valueColumns);
                for (int c = 0; c < valueColumns; c++)
                {
                    var text = lineCells[headerCells + c];
                    if (!double.TryParse(text.Trim(), NumberStyles.Float, numberFormat, out var value))
                        throw new CSVImportException(CSVImportExceptionReason.ParseFailed, headerLines + r + 1, headerCells + c + 1, text);
                    row.Add(value);
                }
                values.Add(row);
            }

            return new MultiValueBigTableComponents(columnHeaders, rowHeaders, values);
        }

        /// <summary>
        /// Splits a line into its cells. Double quotes around a cell are removed, a doubled quote inside them stands for one quote
        /// </summary>
        private static List<string> SplitLine(string line, string delimiter)
        {
            var result = new List<string>();
            var current = new StringBuilder();
            bool quoted = false;

            int i = 0;
            while (i < line.Length)
            {
                if (quoted)
                {
                    if (line[i] == '"')
                    {
                        if (i + 1 < line.Length && line[i + 1] == '"')
                        {
                            current.Append('"');
                            i += 2;
                        }
                        else
                        {
                            quoted = false;
                            i++;
                        }
                    }
                    else
                    {
                        current.Append(line[i]);
                        i++;
                    }
                }
                else if (line[i] == '"' && current.Length == 0)
                {
                    quoted = true;
                    i++;
                }
                else if (string.CompareOrdinal(line, i, delimiter, 0, delimiter.Length) == 0)
                {
                    result.Add(current.ToString());
                    current.Clear();
                    i += delimiter.Length;
                }
                else
                {
                    current.Append(line[i]);
                    i++;
                }
            }
            result.Add(current.ToString());

            return result;
        }
    }
}
