using System;
using System.Globalization;

namespace SIMULTAN.Data.SimMath
{
    /// <summary>
    /// Splits and formats the text form of the math types: numbers in invariant culture, separated by commas
    /// (whitespace around the separators is allowed)
    /// </summary>
    internal static class SimMathParser
    {
        /// <summary>
        /// Parses a list of exactly <paramref name="count"/> numbers
        /// </summary>
        /// <param name="source">The text</param>
        /// <param name="count">The number of values the text has to contain</param>
        /// <returns>The parsed numbers</returns>
        /// <exception cref="ArgumentNullException">When source is null</exception>
        /// <exception cref="FormatException">When the text does not contain the right number of numbers</exception>
        internal static double[] Parse(string source, int count)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            var parts = source.Split(new char[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != count)
                throw new FormatException(string.Format("Expected {0} values separated by ',' but found {1}", count, parts.Length));

            double[] result = new double[count];
            for (int i = 0; i < count; i++)
                result[i] = double.Parse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture);
            return result;
        }

        /// <summary>
        /// Formats numbers in invariant culture, separated by commas
        /// </summary>
        /// <param name="values">The numbers</param>
        /// <returns>The text</returns>
        internal static string Format(params double[] values)
        {
            string[] parts = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
                parts[i] = values[i].ToString("R", CultureInfo.InvariantCulture);
            return string.Join(",", parts);
        }
    }
}
