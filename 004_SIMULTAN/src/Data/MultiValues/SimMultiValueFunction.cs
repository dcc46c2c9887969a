using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SIMULTAN.Data.MultiValues
{
    /// <summary>
    /// A value field made of graphs (<see cref="SimMultiValueFunctionGraph"/>). Each graph lies on one of the
    /// layers of the Z axis and maps X values to Y values
    /// </summary>
    public class SimMultiValueFunction : SimMultiValue
    {
        #region Properties

        /// <inheritdoc />
        public override SimMultiValueType MVType => SimMultiValueType.Function;

        /// <summary>
        /// The extent of the function: X and Y from the bounds of the XY plane, Z from the Z axis
        /// </summary>
        public Range3D Range { get; }

        /// <summary>
        /// The values of the Z layers
        /// </summary>
        public ReadOnlyCollection<double> ZAxis { get; }

        /// <summary>
        /// The graphs of the function. Adding or removing a graph raises <see cref="SimMultiValue.ValueChanged"/>
        /// </summary>
        public ObservableCollection<SimMultiValueFunctionGraph> Graphs { get; }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimMultiValueFunction class
        /// </summary>
        /// <param name="name">The name of the function</param>
        /// <param name="unitX">The unit of the X axis</param>
        /// <param name="unitY">The unit of the Y axis</param>
        /// <param name="unitZ">The unit of the Z axis</param>
        /// <param name="bounds">The extent of the XY plane</param>
        /// <param name="zAxis">The values of the Z layers (at least one)</param>
        /// <param name="graphs">The graphs</param>
        public SimMultiValueFunction(string name, string unitX, string unitY, string unitZ, SimRect bounds,
            IEnumerable<double> zAxis, IEnumerable<SimMultiValueFunctionGraph> graphs)
            : base(name, unitX, unitY, unitZ)
        {
            if (zAxis == null)
                throw new ArgumentNullException(nameof(zAxis));
            if (graphs == null)
                throw new ArgumentNullException(nameof(graphs));

            this.ZAxis = zAxis.ToList().AsReadOnly();
            if (this.ZAxis.Count == 0)
                throw new ArgumentException("The Z axis needs at least one value", nameof(zAxis));

            this.Range = new Range3D(new SimPoint3D(bounds.Left, bounds.Top, this.ZAxis.Min()),
                new SimPoint3D(bounds.Right, bounds.Bottom, this.ZAxis.Max()));

            this.Graphs = new ObservableCollection<SimMultiValueFunctionGraph>(graphs);
            this.Graphs.CollectionChanged += (s, e) => NotifyValueChanged();
        }

        #endregion

        /// <summary>
        /// Samples all graphs at the positions from <paramref name="minX"/> to <paramref name="maxX"/>
        /// in steps of <paramref name="stepSize"/>. The last position is always <paramref name="maxX"/>
        /// (e.g., 0 to 1.1 in steps of 0.25 gives 0, 0.25, 0.5, 0.75, 1.1)
        /// </summary>
        /// <param name="minX">The first sample position</param>
        /// <param name="maxX">The last sample position</param>
        /// <param name="stepSize">The distance between the sample positions</param>
        /// <returns>Samples: one list per sample position with the value of each graph (NaN where the graph
        /// does not reach the position); RowNames: the names of the graphs in the same order</returns>
        public (List<List<double>> Samples, List<string> RowNames) Sample(double minX, double maxX, double stepSize)
        {
            return Sample(minX, maxX, stepSize, this.Graphs);
        }

        /// <summary>
        /// Samples the graphs of one Z layer, see <see cref="Sample(double, double, double)"/>
        /// </summary>
        /// <param name="minX">The first sample position</param>
        /// <param name="maxX">The last sample position</param>
        /// <param name="stepSize">The distance between the sample positions</param>
        /// <param name="zIndex">The index of the Z layer in <see cref="ZAxis"/></param>
        /// <returns>Samples: one list per sample position with the value of each graph of the layer;
        /// RowNames: the names of these graphs</returns>
        public (List<List<double>> Samples, List<string> RowNames) Sample(double minX, double maxX, double stepSize, int zIndex)
        {
            if (zIndex < 0 || zIndex >= ZAxis.Count)
                throw new ArgumentOutOfRangeException(nameof(zIndex));

            var z = ZAxis[zIndex];
            return Sample(minX, maxX, stepSize, this.Graphs.Where(g => g.Points.Count > 0 && g.Points[0].Z == z));
        }

        private static (List<List<double>> Samples, List<string> RowNames) Sample(double minX, double maxX, double stepSize,
            IEnumerable<SimMultiValueFunctionGraph> graphs)
        {
            if (stepSize <= 0)
                throw new ArgumentOutOfRangeException(nameof(stepSize));
            if (maxX < minX)
                throw new ArgumentException("maxX must not be smaller than minX");

            var graphList = graphs.ToList();
            int count = (int)Math.Floor((maxX - minX) / stepSize) + 1;

            var samples = new List<List<double>>(count);
            for (int i = 0; i < count; i++)
            {
                double x = i == count - 1 ? maxX : minX + stepSize * i;
                samples.Add(graphList.Select(g => g.GetValue(x)).ToList());
            }

            return (samples, graphList.Select(g => g.Name).ToList());
        }

        #region SimMultiValue

        /// <inheritdoc />
        public override SimMultiValue Clone()
        {
            return new SimMultiValueFunction(this.Name, this.UnitX, this.UnitY, this.UnitZ,
                new SimRect(new SimPoint(Range.Minimum.X, Range.Minimum.Y), new SimPoint(Range.Maximum.X, Range.Maximum.Y)),
                this.ZAxis, this.Graphs.Select(x => x.Clone()));
        }

        /// <inheritdoc />
        public override SimMultiValueParameterSource CreateNewPointer()
        {
            return new SimMultiValueFunctionParameterSource(this, this.Graphs.FirstOrDefault()?.Name, Range.Minimum.X, Range.Minimum.Y);
        }

        /// <inheritdoc />
        public override SimMultiValueParameterSource CreateNewPointer(SimMultiValueParameterSource source)
        {
            if (source is SimMultiValueFunctionParameterSource functionSource)
                return new SimMultiValueFunctionParameterSource(this, functionSource.GraphName, functionSource.AxisValueX, functionSource.AxisValueY);
            return CreateNewPointer();
        }

        #endregion
    }
}
