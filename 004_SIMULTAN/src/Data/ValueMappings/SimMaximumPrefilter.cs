using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.ValueMappings
{
    /// <summary>
    /// Takes the largest of all values along the timeline (cells without a number are skipped), whatever the current position
    /// </summary>
    public class SimMaximumPrefilter : SimPrefilter
    {
        /// <inheritdoc />
        public override double Filter(IList<double> values, int timelineIndex)
        {
            var numbers = values.Where(x => !double.IsNaN(x)).ToList();
            if (numbers.Count == 0)
                return double.NaN;
            return numbers.Max();
        }
    }
}
