using System;
using System.Collections;

namespace SIMULTAN.UI.Comparer
{
    /// <summary>
    /// Compares texts in alpha-numeric order: runs of digits are compared by their number, so "Name 2" comes before "Name 10"
    /// </summary>
    public class AlphaNumericComparer : IComparer
    {
        /// <summary>
        /// Compares the texts of two objects (their ToString, null counts as an empty text) in alpha-numeric order
        /// </summary>
        /// <param name="x">The first object</param>
        /// <param name="y">The second object</param>
        /// <returns>Less than 0 when x comes first, 0 when both are equal, greater than 0 when y comes first</returns>
        public virtual int Compare(object x, object y)
        {
            string left = x?.ToString() ?? string.Empty;
            string right = y?.ToString() ?? string.Empty;

            int leftIndex = 0, rightIndex = 0;
            while (leftIndex < left.Length && rightIndex < right.Length)
            {
                string leftChunk = NextChunk(left, ref leftIndex);
                string rightChunk = NextChunk(right, ref rightIndex);

                int result;
                if (char.IsDigit(leftChunk[0]) && char.IsDigit(rightChunk[0]))
                {
                    string leftNumber = leftChunk.TrimStart('0');
                    string rightNumber = rightChunk.TrimStart('0');
                    result = leftNumber.Length.CompareTo(rightNumber.Length);
                    if (result == 0)
                        result = string.CompareOrdinal(leftNumber, rightNumber);
                }
                else
                    result = string.Compare(leftChunk, rightChunk, StringComparison.CurrentCulture);

                if (result != 0)
                    return result;
            }

            return (left.Length - leftIndex).CompareTo(right.Length - rightIndex);
        }

        private static string NextChunk(string text, ref int index)
        {
            int start = index;
            bool isDigit = char.IsDigit(text[index]);
            while (index < text.Length && char.IsDigit(text[index]) == isDigit)
                index++;
            return text.Substring(start, index - start);
        }
    }
}
