/*
 * Builds a small workbook with ClosedXML and imports it twice with ExcelStandardImporter. The
 * first import reads column names from row 1, units from row 2 and row names from column 1. The
 * second treats column 1 as values. The temp file is deleted in the finally block even when an
 * assertion fails.
 */
using ClosedXML.Excel;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Excel;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace SIMULTAN.Tests.MultiValues
{
    public class ExcelImportTests
    {
        [Fact]
        public void ImportsNamesUnitsAndValuesOfTheSheet()
        {
            var path = Path.Combine(Path.GetTempPath(), "mvexcel_" + Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                using (var workbook = new XLWorkbook())
                {
                    // Row 1 holds the column names, row 2 the units, and from row 3 on, column 1
                    // holds the row names.
                    var sheet = workbook.AddWorksheet("S");
                    sheet.Cell(1, 2).Value = "A";
                    sheet.Cell(2, 2).Value = "m";
                    sheet.Cell(1, 3).Value = "B";
                    sheet.Cell(3, 1).Value = "first";
                    sheet.Cell(3, 2).Value = 1.5;
                    sheet.Cell(3, 3).Value = "text";
                    sheet.Cell(4, 1).Value = "second";
                    sheet.Cell(4, 3).Value = true;
                    workbook.SaveAs(path);
                }

                var collection = new SimMultiValueCollection(null);
                var named = new ExcelStandardImporter().ImportBigTableWNamesFromFile(new FileInfo(path), collection, "x", "y", "ru", 0);

                // The table is named after the file without its extension.
                Assert.Equal(Path.GetFileNameWithoutExtension(path), named.Name);
                Assert.Equal(new[] { "A", "B" }, named.ColumnHeaders.Select(x => x.Name));
                Assert.Equal("m", named.ColumnHeaders[0].Unit);
                Assert.Equal(new[] { "first", "second" }, named.RowHeaders.Select(x => x.Name));
                Assert.Equal(1.5, named[0, 0]);
                // Cells keep their type: a string stays a string and a boolean stays a boolean.
                // The empty cell B4 reads as null.
                Assert.Equal("text", named[0, 1]);
                Assert.Null(named[1, 0]);
                Assert.Equal(true, named[1, 1]);

                // Without row names the first column holds values
                var unnamed = new ExcelStandardImporter().ImportBigTableFromFile(new FileInfo(path), collection, "x", "y", "Row {0}", "ru", 0);
                Assert.Equal(3, unnamed.ColumnHeaders.Count);
                Assert.Equal("Row 2", unnamed.RowHeaders[1].Name);
                // Each import adds its own table to the collection.
                Assert.Equal(2, collection.Count);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
