using SIMULTAN.Data.SimMath;
using System.Collections.Generic;

namespace SIMULTAN.Data.ValueMappings
{
    /// <summary>
    /// A color map that blends linearly between the colors of the two markers around a value.
    /// Values below the first marker get its color, values above the last marker get the color of the last one
    /// </summary>
    public class SimLinearGradientColorMap : SimColorMap
    {
        /// <summary>
        /// Initializes a new instance of the SimLinearGradientColorMap class with a blue marker at 0 and a red marker at 1
        /// </summary>
        public SimLinearGradientColorMap()
            : this(new SimColorMarker[]
            {
                new SimColorMarker(0.0, SimColor.FromRgb(0, 0, 255)),
                new SimColorMarker(1.0, SimColor.FromRgb(255, 0, 0)),
            })
        { }

        /// <summary>
        /// Initializes a new instance of the SimLinearGradientColorMap class
        /// </summary>
        /// <param name="markers">The markers of the map</param>
        public SimLinearGradientColorMap(IEnumerable<SimColorMarker> markers) : base(markers) { }

        /// <inheritdoc />
        protected override SimColor MapBetween(double value, SimColorMarker lower, SimColorMarker upper)
        {
            double t = (value - lower.Value) / (upper.Value - lower.Value);
            return SimColor.FromArgb(
                Blend(lower.Color.A, upper.Color.A, t),
                Blend(lower.Color.R, upper.Color.R, t),
                Blend(lower.Color.G, upper.Color.G, t),
                Blend(lower.Color.B, upper.Color.B, t));
        }

        private static byte Blend(byte from, byte to, double t)
        {
            return (byte)System.Math.Round(from + (to - from) * t);
        }
    }
}
