using System.Collections.Generic;

namespace SIMULTAN.Data.ValueMappings
{
    /// <summary>
    /// Takes the value at the current position of the timeline
    /// </summary>
    public class SimDefaultPrefilter : SimPrefilter
    {
        /// <inheritdoc />
        public override double Filter(IList<double> values, int timelineIndex)
        {
            if (timelineIndex < 0 || timelineIndex >= values.Count)
                return double.NaN;
            return values[timelineIndex];
        }
    }
}
