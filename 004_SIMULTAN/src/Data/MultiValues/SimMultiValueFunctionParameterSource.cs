using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using System.Linq;

namespace SIMULTAN.Data.MultiValues
{
    /// <summary>
    /// A value pointer to a position on a graph of a <see cref="SimMultiValueFunction"/>
    /// </summary>
    public class SimMultiValueFunctionParameterSource : SimMultiValueParameterSource
    {
        /// <summary>
        /// The name of the graph the pointer points to
        /// </summary>
        public string GraphName { get; }
        /// <summary>
        /// The X position on the graph
        /// </summary>
        public double AxisValueX { get; }
        /// <summary>
        /// The Y position the pointer was placed at (shown by the editor; the value is read from the graph at <see cref="AxisValueX"/>)
        /// </summary>
        public double AxisValueY { get; }

        /// <summary>
        /// Initializes a new instance of the SimMultiValueFunctionParameterSource class
        /// </summary>
        /// <param name="function">The function</param>
        /// <param name="graphName">The name of the graph</param>
        /// <param name="axisValueX">The X position on the graph</param>
        /// <param name="axisValueY">The Y position the pointer was placed at</param>
        public SimMultiValueFunctionParameterSource(SimMultiValueFunction function, string graphName, double axisValueX, double axisValueY)
            : base(function)
        {
            this.GraphName = graphName;
            this.AxisValueX = axisValueX;
            this.AxisValueY = axisValueY;
        }

        /// <inheritdoc />
        protected override string[] OffsetParameterKeys => new string[] { ReservedParameterKeys.MVF_OFFSET_X };

        /// <inheritdoc />
        /// <remarks>Returns the Y value of the graph named <see cref="GraphName"/> at <see cref="AxisValueX"/> plus the X offset parameter,
        /// or null when the function has no such graph or the graph does not reach that position</remarks>
        public override object GetValue()
        {
            var graph = ((SimMultiValueFunction)ValueField).Graphs.FirstOrDefault(x => x.Name == GraphName);
            if (graph == null)
                return null;

            var value = graph.GetValue(AxisValueX + GetOffset(ReservedParameterKeys.MVF_OFFSET_X));
            return double.IsNaN(value) ? null : (object)value;
        }

        /// <inheritdoc />
        public override SimParameterValueSource Clone()
        {
            return new SimMultiValueFunctionParameterSource((SimMultiValueFunction)ValueField, GraphName, AxisValueX, AxisValueY);
        }
    }
}
