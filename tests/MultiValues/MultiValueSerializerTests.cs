/*
 * Writes one big table, one function and one 3D field to an XML temp file with
 * MultiValueSerializer and reads them into a new collection. The test checks that each type comes
 * back with its units, axes, null cells, graph values and interpolation flag. The file is deleted
 * in the finally block.
 */
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Serializer.MultiValues;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace SIMULTAN.Tests.MultiValues
{
    public class MultiValueSerializerTests
    {
        [Fact]
        public void ValueFieldFileRoundTrip()
        {
            var table = new SimMultiValueBigTable("T", "ux", "uy",
                new[] { new SimMultiValueBigTableHeader("a", "m"), new SimMultiValueBigTableHeader("b", "") },
                new[] { new SimMultiValueBigTableHeader("r", "kg") },
                new List<List<object>> { new List<object> { 0.1, "text" } });
            // The cell is set to null after construction so that a null cell goes through the
            // round trip.
            table[0, 1] = null;
            // The range is x from -1 to 1 and y from 0 to 2. The one graph at z = 3 runs from (-1,
            // 0) to (1, 2), which is the line y = x + 1.
            var function = new SimMultiValueFunction("F", "x", "y", "z", new SimRect(new SimPoint(-1, 0), new SimPoint(1, 2)), new[] { 0.0, 3.0 },
                new[] { new SimMultiValueFunctionGraph("g", new[] { new SimPoint3D(-1, 0, 3), new SimPoint3D(1, 2, 3) }) });
            // The axes are x = { 0, 1 }, y = { 5 } and z = { 0, 2 }, so 2 * 1 * 2 = 4 values. The
            // final true is read back below as CanInterpolate.
            var field = new SimMultiValueField3D("D", new[] { 0.0, 1.0 }, "x", new[] { 5.0 }, "y", new[] { 0.0, 2.0 }, "z",
                new[] { 1.0, 2.0, 3.0, 4.5 }, true);

            var file = new FileInfo(Path.Combine(Path.GetTempPath(), "mvlib_" + Guid.NewGuid().ToString("N") + ".xml"));
            try
            {
                MultiValueSerializer.Write(file, new SimMultiValue[] { table, function, field });
                var collection = new SimMultiValueCollection(null);
                var read = MultiValueSerializer.Read(file, collection, false);

                // Read returns the collection it filled.
                Assert.Equal(read, collection);
                var readTable = Assert.IsType<SimMultiValueBigTable>(read[0]);
                Assert.Equal("uy", readTable.UnitY);
                Assert.Equal("kg", readTable.RowHeaders[0].Unit);
                Assert.Equal(0.1, readTable[0, 0]);
                Assert.Null(readTable[0, 1]);

                var readFunction = Assert.IsType<SimMultiValueFunction>(read[1]);
                Assert.Equal(-1.0, readFunction.Range.Minimum.X);
                Assert.Equal(new[] { 0.0, 3.0 }, readFunction.ZAxis);
                // At x = 0.5 the line y = x + 1 gives 1.5.
                Assert.Equal(1.5, readFunction.Graphs.Single().GetValue(0.5));

                var readField = Assert.IsType<SimMultiValueField3D>(read[2]);
                Assert.True(readField.CanInterpolate);
                // Index 1 is the last x and the last z, and it selects the last of the four
                // values, 4.5.
                Assert.Equal(4.5, readField[1, 0, 1]);
            }
            finally
            {
                file.Delete();
            }
        }
    }
}
