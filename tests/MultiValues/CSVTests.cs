/*
 * Exports big tables to CSV and imports CSV back into a multi value collection. One test makes a
 * round trip with and without header rows and columns. A theory checks the failure reason reported
 * for each kind of malformed input. Each test instance uses its own temp file, which Dispose
 * deletes if it exists.
 */
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Serializer.CSV;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace SIMULTAN.Tests.MultiValues
{
    public class CSVTests : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), "mvcsv_" + Guid.NewGuid().ToString("N") + ".csv");

        public void Dispose()
        {
            if (File.Exists(path))
                File.Delete(path);
        }

        /// <summary>
        /// All four header and unit flags are set together, so a file either has both header rows
        /// and both header columns or none of them.
        /// </summary>
        private static CSVToValueFieldImporterSettings Settings(bool headers, string delimiter = ";", string decimalSeparator = ",")
        {
            return new CSVToValueFieldImporterSettings
            {
                Name = "Imported",
                Delimiter = delimiter,
                DecimalSeparator = decimalSeparator,
                HasColumnHeaders = headers,
                HasColumnUnits = headers,
                HasRowHeaders = headers,
                HasRowUnits = headers,
            };
        }

        [Fact]
        public void ExportAndImportRoundTrip()
        {
            // The column names contain the delimiter ";" and a double quote, so the export has to
            // quote them.
            var table = new SimMultiValueBigTable("T", "ux", "uy",
                new[] { new SimMultiValueBigTableHeader("a;b", "m"), new SimMultiValueBigTableHeader("c\"d", "s") },
                new[] { new SimMultiValueBigTableHeader("r1", "kg"), new SimMultiValueBigTableHeader("r2", "") },
                new List<List<double>> { new List<double> { 1.5, -2 }, new List<double> { 1e-7, 3 } });

            BigTableToCSVExporter.ExportToCSV(table, path, ";", ",", "", true, true, true, true);
            // The line starts with two empty cells for the row name and row unit columns. The
            // quote inside "c\"d" is doubled, as CSV requires.
            Assert.StartsWith(";;\"a;b\";\"c\"\"d\"", File.ReadAllLines(path)[0]);

            var collection = new SimMultiValueCollection(null);
            // Import adds the new table to the collection, which becomes its Factory.
            var imported = CSVToValueFieldImporter.Import(collection, new FileInfo(path), Settings(true), "x", "y", "R{0}", "ru", "C{0}", "cu", null);

            Assert.Same(imported, collection.Single());
            Assert.Same(collection, imported.Factory);
            Assert.Equal("Imported", imported.Name);
            Assert.Equal(new[] { "a;b", "c\"d" }, imported.ColumnHeaders.Select(x => x.Name));
            Assert.Equal(new[] { "kg", "" }, imported.RowHeaders.Select(x => x.Unit));
            // 1e-7 was exported with an empty number format and comes back exactly.
            Assert.Equal(1e-7, imported[1, 0]);
            Assert.Equal(-2.0, imported[0, 1]);

            // Without headers in the file, the names come from the formats
            BigTableToCSVExporter.ExportToCSV(table, path, ",", ".", "F1", false, false, false, false);
            // With "F1" formatting, 1e-7 is written as 0.0, so row 1 comes back as { 0.0, 3.0 }.
            // Without headers, columns are named from "C{0}" counting from 1, and every row unit
            // is "ru".
            var components = CSVToValueFieldImporter.ConvertCsvToMultiValueBigTableComponents(new FileInfo(path), Settings(false, ",", "."),
                "R{0}", "ru", "C{0}", "cu");
            Assert.Equal(new[] { "C1", "C2" }, components.ColumnHeaders.Select(x => x.Name));
            Assert.Equal("ru", components.RowHeaders[1].Unit);
            Assert.Equal(new[] { 0.0, 3.0 }, components.Values[1]);
        }

        /// <summary>
        /// The cases are an empty file, two lines with header rows expected, a single column, rows
        /// of different length and a cell that is not a number.
        /// </summary>
        [Theory]
        [InlineData("", true, CSVImportExceptionReason.EmptyCsv)]
        [InlineData(";;a\n;;m\n", true, CSVImportExceptionReason.NotEnoughRows)]
        [InlineData(";\n;\n;\n", true, CSVImportExceptionReason.NotEnoughColumns)]
        [InlineData("1;2\n3\n", false, CSVImportExceptionReason.ColumnCountMissmatch)]
        [InlineData("1;2\n3;x\n", false, CSVImportExceptionReason.ParseFailed)]
        public void ImportReportsWhyItFails(string content, bool headers, CSVImportExceptionReason reason)
        {
            File.WriteAllText(path, content);
            var collection = new SimMultiValueCollection(null);

            var exception = Assert.Throws<CSVImportException>(() =>
                CSVToValueFieldImporter.Import(collection, new FileInfo(path), Settings(headers), "x", "y", "R{0}", "ru", "C{0}", "cu", null));

            Assert.Equal(reason, exception.Reason);
            // A failed import must leave the collection untouched.
            Assert.Empty(collection);
        }
    }
}
