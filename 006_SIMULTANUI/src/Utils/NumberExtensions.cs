using System;

namespace SIMULTAN.UI.Utils
{
    /// <summary>
    /// Extension methods for numbers
    /// </summary>
    public static class NumberExtensions
    {
        /// <summary>
        /// Limits a value to a range. When the range is empty (max below min), min is returned
        /// </summary>
        /// <param name="value">The value</param>
        /// <param name="min">The lowest value allowed</param>
        /// <param name="max">The highest value allowed</param>
        /// <returns>The value, min when it is below min, max when it is above max</returns>
        public static int Clamp(this int value, int min, int max)
        {
            return Math.Max(min, Math.Min(max, value));
        }
    }
}
