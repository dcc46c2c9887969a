/*
 * Checks the value containers: a big table whose cell pointer feeds a double parameter, a function
 * made of graphs that is sampled along x and read by pointer, and a 3D field read by interpolation
 * or by nearest value. Each test builds its container from literal axes and values, so every
 * expected number can be traced back to those literals. Pointers are created against one container
 * and read again after that container changes.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace SIMULTAN.Tests.MultiValues
{
    public class ValueFieldTests
    {
        private static List<SimMultiValueBigTableHeader> Headers(params string[] names)
        {
            return names.Select(x => new SimMultiValueBigTableHeader(x, "u")).ToList();
        }

        /// <summary>
        /// A table of 2 rows by 3 columns: row r1 holds 1, 2, 3 and row r2 holds 4, 5, 6, so
        /// table[1, 2] is 6.
        /// </summary>
        private static SimMultiValueBigTable CreateTable()
        {
            return new SimMultiValueBigTable("T", "ux", "uy", Headers("c1", "c2", "c3"), Headers("r1", "r2"),
                new List<List<double>> { new List<double> { 1, 2, 3 }, new List<double> { 4, 5, 6 } });
        }

        [Fact]
        public void TablePointerFollowsValuesAndResize()
        {
            var table = CreateTable();
            // The pointer at row 1, column 2 reads 6, and the parameter takes its Value from the
            // pointer once it is the ValueSource.
            var pointer = (SimMultiValueBigTableParameterSource)table.CreateNewPointer(new SimMultiValueBigTableParameterSource(table, 1, 2));
            var parameter = new SimDoubleParameter("p", "u", 0.0);
            parameter.ValueSource = pointer;
            Assert.Equal(6.0, parameter.Value);

            int changes = 0;
            // Counts the pointer's events over the two cell writes and the two resizes below; the
            // total is checked at the end as 4.
            pointer.ValueChanged += (s, e) => changes++;
            table[1, 2] = 7.5;
            Assert.Equal(7.5, parameter.Value);

            // A detached pointer no longer changes the parameter
            parameter.ValueSource = null;
            table[1, 2] = 8.0;
            Assert.Equal(7.5, parameter.Value);

            // Growing to 3 rows by 4 columns keeps the cell at [1, 2] at 8 and fills the new cells
            // with 0.
            table.Resize(3, 4);
            Assert.Equal(3, table.RowHeaders.Count);
            Assert.Equal(4, table.ColumnHeaders.Count);
            Assert.Equal(8.0, table[1, 2]);
            Assert.Equal(0.0, table[2, 3]);

            // Shrinking drops the cell the pointer points to
            table.Resize(1, 4);
            // With one row left, the pointer's row 1 is gone, so it yields null, and indexing row
            // 1 now throws.
            Assert.Null(pointer.GetValue());
            Assert.Equal(4, changes);
            Assert.Throws<ArgumentOutOfRangeException>(() => table[1, 0]);
        }

        [Fact]
        public void TableChecksDimensionsOnlyWhenAsked()
        {
            // The second row has one cell where the headers ask for two, so only the constructor
            // call with the check set to true fails.
            var rows = new List<List<object>> { new List<object> { "a", true }, new List<object> { 1.0 } };

            Assert.Throws<ArgumentException>(() => new SimMultiValueBigTable("T", "x", "y", Headers("A", "B"), Headers("1", "2"), rows, true));

            // Without the check, short rows are filled with empty cells
            var table = new SimMultiValueBigTable("T", "x", "y", Headers("A", "B"), Headers("1", "2"), rows, false);
            Assert.Equal(true, table[0, 1]);
            Assert.Null(table[1, 1]);
        }

        [Fact]
        public void FunctionSamplesGraphsAndPointerInterpolates()
        {
            var graphs = new List<SimMultiValueFunctionGraph>
            {
                new SimMultiValueFunctionGraph("g0", new[] { new SimPoint3D(0, 0, 0), new SimPoint3D(1, 2, 0) }),
                new SimMultiValueFunctionGraph("g1", new[] { new SimPoint3D(0, 5, 1), new SimPoint3D(0.5, 5, 1) }),
            };
            // The rect gives only x and y; the asserted Z maximum of 1 is the larger of the z
            // values 0 and 1.
            var function = new SimMultiValueFunction("F", "x", "y", "z", new SimRect(new SimPoint(0, 0), new SimPoint(1.1, 2)),
                new List<double> { 0, 1 }, graphs);

            Assert.Equal(1.1, function.Range.Maximum.X);
            Assert.Equal(1.0, function.Range.Maximum.Z);

            // Positions 0, 0.25, 0.5, 0.75 and the maximum 1.1; g1 ends at 0.5
            var all = function.Sample(0, 1.1, 0.25);
            Assert.Equal(new List<string> { "g0", "g1" }, all.RowNames);
            Assert.Equal(5, all.Samples.Count);
            // At x 0.5, g0, running from (0, 0) to (1, 2), gives 1 and the flat g1 gives 5.
            Assert.Equal(new[] { 1.0, 5.0 }, all.Samples[2]);
            // At 0.75 g1 has ended, and at 1.1 g0 has ended too, so each yields NaN there.
            Assert.True(double.IsNaN(all.Samples[3][1]));
            Assert.True(double.IsNaN(all.Samples[4][0]));

            // The last argument narrows sampling to layer 1, which holds only g1.
            var layer = function.Sample(0, 1, 0.5, 1);
            Assert.Equal(new List<string> { "g1" }, layer.RowNames);

            // g0 at x 0.25 gives 2 times 0.25, that is 0.5; an unknown graph name gives null.
            Assert.Equal(0.5, new SimMultiValueFunctionParameterSource(function, "g0", 0.25, 0).GetValue());
            Assert.Null(new SimMultiValueFunctionParameterSource(function, "missing", 0.25, 0).GetValue());
        }

        [Fact]
        public void Field3DPointerInterpolatesOrTakesNearest()
        {
            // value = x + 10 * y + 100 * z
            var field = new SimMultiValueField3D("F", new[] { 0.0, 2.0 }, "x", new[] { 0.0, 1.0 }, "y", new[] { 0.0, 1.0 }, "z",
                new double[] { 0, 2, 10, 12, 100, 102, 110, 112 }, true);

            // Interpolating halfway along each axis at x 1, y 0.5, z 0.5 gives 1 + 5 + 50 = 56.
            Assert.Equal(1 + 5 + 50.0, new SimMultiValueField3DParameterSource(field, 1, 0.5, 0.5).GetValue());
            // Outside the axes the border values are used
            Assert.Equal(112.0, new SimMultiValueField3DParameterSource(field, 5, 5, 5).GetValue());

            field.CanInterpolate = false;
            // Without interpolation the nearest axis values are used: x 1.5 goes to 2, y 0.2 to 0
            // and z 0.7 to 1, giving 2 + 0 + 100 = 102.
            Assert.Equal(2 + 0 + 100.0, field.GetValue(new SimPoint3D(1.5, 0.2, 0.7)));

            // One entry on each axis needs exactly one value, so two values fail.
            Assert.Throws<ArgumentException>(() => new SimMultiValueField3D("F", new[] { 0.0 }, "x", new[] { 0.0 }, "y", new[] { 0.0 }, "z",
                new double[] { 0, 1 }, false));
        }

        [Fact]
        public void Field3DInsertsZLayersOfZerosAsTheAxisSliderAsks()
        {
            // A new field of the value field list, with one Z layer
            var field = new SimMultiValueField3D("F", new[] { 0.0, 1.0 }, "x", new[] { 0.0, 1.0 }, "y", new[] { 0.0 }, "z",
                new double[] { 1, 2, 3, 4 }, false);

            // After the last value, then between the two
            field.InsertAxisEntry(SimMultiValueField3D.Axis.Z, 1);
            field.InsertAxisEntry(SimMultiValueField3D.Axis.Z, 1);

            // The first insert appended 1.0; the second, at index 1, put 0.5 midway between 0 and
            // 1.
            Assert.Equal(new[] { 0.0, 0.5, 1.0 }, field.ZAxis);
            // The old layer keeps its values at index 0, where x 1, y 1 holds 4, and both new
            // layers hold zeros.
            Assert.Equal(4.0, field[1, 1, 0]);
            Assert.Equal(0.0, field[1, 1, 1]);
            Assert.Equal(0.0, field[0, 1, 2]);
        }
    }
}
