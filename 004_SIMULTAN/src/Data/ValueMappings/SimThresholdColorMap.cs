using SIMULTAN.Data.SimMath;
using System.Collections.Generic;

namespace SIMULTAN.Data.ValueMappings
{
    /// <summary>
    /// A color map that gives each value the color of the highest marker at or below it (a step for each marker).
    /// Values below the first marker get its color
    /// </summary>
    public class SimThresholdColorMap : SimColorMap
    {
        /// <summary>
        /// Initializes a new instance of the SimThresholdColorMap class with a blue marker at 0 and a red marker at 1
        /// </summary>
        public SimThresholdColorMap()
            : this(new SimColorMarker[]
            {
                new SimColorMarker(0.0, SimColor.FromRgb(0, 0, 255)),
                new SimColorMarker(1.0, SimColor.FromRgb(255, 0, 0)),
            })
        { }

        /// <summary>
        /// Initializes a new instance of the SimThresholdColorMap class
        /// </summary>
        /// <param name="markers">The markers of the map</param>
        public SimThresholdColorMap(IEnumerable<SimColorMarker> markers) : base(markers) { }

        /// <inheritdoc />
        protected override SimColor MapBetween(double value, SimColorMarker lower, SimColorMarker upper)
        {
            return lower.Color;
        }
    }
}
