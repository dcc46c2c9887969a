using System;
using System.Windows;
using System.Windows.Data;

namespace SIMULTAN.UI.Converter
{
    /// <summary>
    /// Converter for converting from numbers to Excel letter based indices (e. g. AA, AB, AC) and back
    /// </summary>
    /// <seealso cref="System.Windows.Data.IValueConverter" />
    public class ExcelIndexToLetterConverter : IValueConverter
    {
        /// <summary>
        /// Converts a number to a letter according to excel format
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>Excel letter</returns>
        public static string Convert(int index)
        {
            string result = "";
            // The index is 1-based: 1 is "A" and 26 is "Z". Zero or a negative index returns an
            // empty string.
            while (index > 0)
            {
                // The scheme has no zero digit, so the index is shifted down by one before taking
                // the remainder. Example: 27 gives remainder 0, so "A" is prepended, then
                // (27-0)/26 = 1 gives another "A", for "AA".
                var remainder = (index - 1) % 26;
                result = System.Convert.ToChar(65 + remainder) + result;
                index = (index - remainder) / 26;
            }
            return result;
        }

        /// <summary>
        /// Converts an Excel letter based index back to its number
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns>The integer if the string is a number, otherwise the index computed from the letters</returns>
        public static int ConvertBack(string str)
        {
            // A plain numeric string is returned as-is. Letter parsing assumes uppercase A–Z;
            // other characters produce meaningless values.
            if (int.TryParse(str, out int index)) { return index; }

            int result = 0;
            int charIdx = 1;

            for (int i = str.Length - 1; i >= 0; i--)
            {
                // Each letter counts as 1–26 in base 26. Example: "AB" = 1·26 + 2 = 28. An empty
                // string gives 0.
                result += (str[i] - 65 + 1) * charIdx;
                charIdx *= 26;
            }

            return result;
        }

        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is int index)
            {
                return ExcelIndexToLetterConverter.Convert(index);
            }

            return null;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string str)
                return ConvertBack(str);

            return null;
        }
    }
}
