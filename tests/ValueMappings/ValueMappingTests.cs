/*
 * Checks that value mappings turn table cells into colors. Each test builds a small three-by-two
 * table and maps it through a gradient or a threshold color map, with a prefilter that reduces a
 * column or a row to one number. Other checks cover change events as settings and cells change,
 * and dropping a mapping on reading whose table no longer exists.
 */
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.ValueMappings;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.ValueMappings;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace SIMULTAN.Tests.ValueMappings
{
    public class ValueMappingTests
    {
        private static readonly SimColor blue = SimColor.FromRgb(0, 0, 255);
        private static readonly SimColor red = SimColor.FromRgb(255, 0, 0);

        /// <summary>
        /// Rows are the timeline, columns the objects: column 0 holds -5, 5, 20, column 1 holds 7, 8 and a text
        /// </summary>
        private static SimMultiValueBigTable NewTable()
        {
            var headers = new[] { new SimMultiValueBigTableHeader("a", ""), new SimMultiValueBigTableHeader("b", "") };
            var rows = new[] { new SimMultiValueBigTableHeader("t0", ""), new SimMultiValueBigTableHeader("t1", ""),
                new SimMultiValueBigTableHeader("t2", "") };
            // Each inner list is one row, one value per column.
            return new SimMultiValueBigTable("table", "", "", headers, rows,
                new List<List<object>> { new List<object> { -5.0, 7.0 }, new List<object> { 5.0, 8.0 }, new List<object> { 20.0, "text" } });
        }

        [Fact]
        public void GradientColorsValuesBelowBetweenAndAboveItsMarkers()
        {
            // The markers are given in descending order, and value 0 still maps to blue, so their
            // order in the array does not decide the result.
            var map = new SimLinearGradientColorMap(new[] { new SimColorMarker(10.0, red), new SimColorMarker(0.0, blue) });
            var mapping = new SimValueMapping("m", NewTable(), new SimDefaultPrefilter(), map);

            Assert.Equal(blue, mapping.ApplyMapping(0, 0));
            // Cell (column 0, row 1) is 5, halfway between the markers at 0 and 10, so red and
            // blue each get about half of 255, that is 128.
            Assert.Equal(SimColor.FromRgb(128, 0, 128), mapping.ApplyMapping(0, 1));
            Assert.Equal(red, mapping.ApplyMapping(0, 2));
            // An object whose component has no column in the table, and a cell without a number, get no color
            Assert.Equal(SimColors.Transparent, mapping.ApplyMapping(2, 0));
            Assert.Equal(SimColors.Transparent, mapping.ApplyMapping(1, 2));
        }

        [Fact]
        public void ThresholdRowsAndPrefiltersFollowTheSettings()
        {
            var table = NewTable();
            var green = SimColor.FromRgb(0, 255, 0);
            // With threshold markers at 0, 6 and 10, a value takes the color of the highest marker
            // it reaches.
            var mapping = new SimValueMapping("m", table, new SimMaximumPrefilter(),
                new SimThresholdColorMap(new[] { new SimColorMarker(0.0, blue), new SimColorMarker(6.0, green), new SimColorMarker(10.0, red) }));
            int changes = 0;
            mapping.ValueMappingChanged += s => changes++;

            // Maximum of column 0 is 20, of column 1 is 8 (the text cell is skipped)
            Assert.Equal(red, mapping.ApplyMapping(0, 0));
            Assert.Equal(green, mapping.ApplyMapping(1, 0));

            mapping.Prefilter = new SimMinimumPrefilter();
            // The minimum of column 0 is -5, below every marker, and still gives blue.
            Assert.Equal(blue, mapping.ApplyMapping(0, 2));

            // Row 1 holds 5 and 8: their mean lies between the markers 6 and 10
            mapping.ComponentIndexUsage = SimComponentIndexUsage.Row;
            mapping.Prefilter = new SimAveragePrefilter();
            Assert.Equal(green, mapping.ApplyMapping(1, 0));

            mapping.ColorMap.ColorMarkers[1].Value = 7.0;
            table[1, 0] = 1.0;
            // Row 1 now holds 1 and 8, a mean of 4.5, below the moved marker at 7, so it turns
            // blue.
            Assert.Equal(blue, mapping.ApplyMapping(1, 0));
            // One event each for the two prefilter changes, the index usage, the marker value and
            // the table cell.
            Assert.Equal(5, changes);
        }

        [Fact]
        public void MappingWhoseTableWasDeletedIsDropped()
        {
            var data = new ProjectData(null, null);
            var table = NewTable();
            var kept = NewTable();
            data.ValueManager.Add(table);
            data.ValueManager.Add(kept);
            data.ValueMappings.Add(new SimValueMapping("m", table, new SimDefaultPrefilter(), new SimLinearGradientColorMap()));
            data.ValueMappings.Add(new SimValueMapping("k", kept, new SimDefaultPrefilter(), new SimLinearGradientColorMap()));
            // A random name keeps runs from clashing on the same temp file.
            var file = new FileInfo(Path.Combine(Path.GetTempPath(), "valuemappings_" + Guid.NewGuid().ToString("N") + ".xml"));
            try
            {
                ValueMappingSerializer.Write(file, data.ValueMappings);
                data.ValueMappings.Clear();
                // The first mapping's table is removed from the value manager before the file is
                // read back.
                data.ValueManager.Remove(table);
                ValueMappingSerializer.Read(file, data.ValueMappings);
                // Only the mapping whose table still exists is restored.
                Assert.Same(kept, data.ValueMappings.Single().Table);
            }
            finally
            {
                // Runs whether or not the assertions pass, so no temp file is left behind.
                file.Delete();
            }
        }
    }
}
