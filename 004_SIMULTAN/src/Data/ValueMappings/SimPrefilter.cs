using System.Collections.Generic;

namespace SIMULTAN.Data.ValueMappings
{
    /// <summary>
    /// Base class for the filters which reduce the values of an object (its row or column of the table) to the one value
    /// that a <see cref="SimValueMapping"/> turns into a color
    /// </summary>
    public abstract class SimPrefilter
    {
        /// <summary>
        /// Reduces the values of an object to one value
        /// </summary>
        /// <param name="values">The values of the object along the timeline. Cells without a number are NaN</param>
        /// <param name="timelineIndex">The current position on the timeline</param>
        /// <returns>The value to color, NaN when there is none</returns>
        public abstract double Filter(IList<double> values, int timelineIndex);
    }
}
