using System.Globalization;

namespace SIMULTAN.UI.Utils
{
    /// <summary>
    /// Converts numbers to and from the texts shown in the views (in the current culture)
    /// </summary>
    public static class NumberUtils
    {
        /// <summary>
        /// The text of a signed integer
        /// </summary>
        /// <param name="value">The value</param>
        /// <returns>The text of the value</returns>
        public static string ToDisplayString(long value)
        {
            return value.ToString(CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// The text of an unsigned integer
        /// </summary>
        /// <param name="value">The value</param>
        /// <returns>The text of the value</returns>
        public static string ToDisplayString(ulong value)
        {
            return value.ToString(CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// The text of a floating point number in the given format
        /// </summary>
        /// <param name="value">The value</param>
        /// <param name="format">A .NET number format (for example "F2"); null takes the general format</param>
        /// <returns>The text of the value</returns>
        public static string ToDisplayString(this double value, string format)
        {
            return value.ToString(format, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Reads a signed integer
        /// </summary>
        /// <param name="text">The text</param>
        /// <param name="value">The value, or 0 when the text is no integer</param>
        /// <returns>True when the text is an integer</returns>
        public static bool TryFromDisplayString(string text, out long value)
        {
            return long.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
        }
        /// <summary>
        /// Reads an unsigned integer
        /// </summary>
        /// <param name="text">The text</param>
        /// <param name="value">The value, or 0 when the text is no unsigned integer</param>
        /// <returns>True when the text is an unsigned integer</returns>
        public static bool TryFromDisplayString(string text, out ulong value)
        {
            return ulong.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
        }
        /// <summary>
        /// Reads an unsigned 32-bit integer
        /// </summary>
        /// <param name="text">The text</param>
        /// <param name="value">The value, or 0 when the text is no unsigned 32-bit integer</param>
        /// <returns>True when the text is an unsigned 32-bit integer</returns>
        public static bool TryFromDisplayString(string text, out uint value)
        {
            return uint.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
        }
        /// <summary>
        /// Reads a floating point number, in the current culture or, failing that, with a point as decimal separator
        /// </summary>
        /// <param name="text">The text</param>
        /// <param name="value">The value, or 0 when the text is no number</param>
        /// <returns>True when the text is a number</returns>
        public static bool TryFromDisplayString(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ||
                double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }
    }
}
