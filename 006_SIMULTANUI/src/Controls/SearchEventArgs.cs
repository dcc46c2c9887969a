using System.Text.RegularExpressions;
using System.Windows;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// Event arguments of a search: the expression that decides which items match, and the
    /// expression with which matching texts are highlighted. Both are null when the search text is empty
    /// </summary>
    public class SearchEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// The expression that decides which items match. Null when the search was cleared
        /// </summary>
        public Regex MatchRegex { get; }

        /// <summary>
        /// The expression with which matching texts are highlighted. Null when the search was cleared
        /// </summary>
        public Regex HighlightRegex { get; }

        /// <summary>
        /// The text that was searched for. Empty when the search was cleared
        /// </summary>
        public string SearchString { get; }

        /// <summary>
        /// Creates new event arguments
        /// </summary>
        /// <param name="searchString">The text that was searched for</param>
        /// <param name="matchRegex">The expression that decides which items match</param>
        /// <param name="highlightRegex">The expression with which matching texts are highlighted</param>
        public SearchEventArgs(string searchString, Regex matchRegex, Regex highlightRegex)
        {
            this.SearchString = searchString;
            this.MatchRegex = matchRegex;
            this.HighlightRegex = highlightRegex;
        }
    }
}
